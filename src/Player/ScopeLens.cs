/*
 * Finds, once, the first material on this object's renderers that uses the "_X/Crossbow Scope"
 * shader and sets its "_Opacity" float.
 */
using UnityEngine;

namespace Gameplay.Player {
    public class ScopeLens : MonoBehaviour {
        private Material material;
        private bool initialized;

        void Awake() {
            TryToInitialize();
        }

        /// <summary>
        /// Runs from Awake or lazily from SetScopeOpacity; the flag is set even when nothing is
        /// found, so the search is not repeated.
        /// </summary>
        private void TryToInitialize() {
            if(initialized) return;

            FindMaterial();

            if(material == null) {
                Debug.LogError("Couldn't find material with '_X/Crossbow Scope' shader on ScopeLens's gameObject!");
            }

            initialized = true;
        }

        private void FindMaterial() {
            var renderers = GetComponents<Renderer>();
            foreach(var renderer in renderers) {
                // Renderer.materials returns this renderer's own material instances, so opacity
                // changes affect only this object.
                var materials = renderer.materials;
                foreach(var tmpMaterial in materials) {
                    if(tmpMaterial.shader.name == "_X/Crossbow Scope") {
                        material = tmpMaterial;
                        return;
                    }
                }
            }
        }

        public void SetScopeOpacity(float opacity) {
            TryToInitialize();
            opacity = Mathf.Clamp(opacity, 0, 1);
            material.SetFloat("_Opacity", opacity);
        }
    }
}
