/*
 * Opens a hit-camera view by moving runHitAnimator's object to a hit point, facing along the hit
 * direction, and setting its Visible flag, optionally with a points label. Update hides the view
 * again when the left mouse button is held or once GlobalConfig.runHitCameraMaxDuration has passed
 * since it opened. ShowPoints separately spawns a points object from pointsPrefab without touching
 * the hit camera.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    public class PlayerHitCamera : MonoBehaviour
    {
        public Animator runHitAnimator;
        public GameObject runHitTextContainer;
        public Text runHitText;
        public GameObject pointsPrefab;

        private bool runHitCameraMode;
        private float runHitCameraStartTime;

        public void StartHitCamera(Vector3 hitPoint, Vector3 hitDir)
        {
            ShowHitCamera(hitPoint, hitDir);
            runHitTextContainer.SetActive(false);
        }

        public void StartHitCameraWithPoints(Vector3 hitPoint, Vector3 hitDir, int points)
        {
            ShowHitCamera(hitPoint, hitDir);
            runHitTextContainer.SetActive(true);
            runHitText.text = points.ToString();
        }

        public void ShowPoints(Vector3 hitPoint, int points)
        {
            SpawnPoints(hitPoint, points);
        }

        void ShowHitCamera(Vector3 hitPoint, Vector3 hitDir)
        {
            runHitAnimator.SetBool("Visible", true);
            runHitAnimator.transform.position = hitPoint;
            runHitAnimator.transform.rotation = Quaternion.LookRotation(hitDir);
            runHitCameraMode = true;
            runHitCameraStartTime = Time.time;
        }

        void HideHitCamera()
        {
            runHitAnimator.SetBool("Visible", false);
            runHitCameraMode = false;
        }

        void SpawnPoints(Vector3 position, int points)
        {
            // The rotation points the object's forward axis from the main camera toward the hit
            // point. The prefab needs a Text among its children.
            Quaternion rotation = Quaternion.LookRotation(position - Camera.main.transform.position);
            GameObject pointsGo = Instantiate(pointsPrefab, position, rotation);
            pointsGo.GetComponentInChildren<Text>().text = points.ToString();
        }

        void Update()
        {
            if (runHitCameraMode)
            {
                // GetMouseButton reports a held button, so a button still down when the camera
                // opens closes it on the next frame.
                if (Input.GetMouseButton(0)
                    || Time.time > runHitCameraStartTime + MonoBehaviourSingleton<GlobalConfig>.get.runHitCameraMaxDuration)
                {
                    HideHitCamera();
                }
            }
        }
    }
}
