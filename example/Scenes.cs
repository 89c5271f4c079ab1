using Gameplay;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The level scenes: flat ground on the Terrain layer, a wooden fence behind the targets, a
    /// rock to one side, and the Scenery with the player's position (facing +z).
    /// </summary>
    internal static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Meadow", () => Build("Meadow", new Vector3(8, 1, 14)));
            Engine.RegisterScene("Forest", () => Build("Forest", new Vector3(-8, 1, 15)));
            Engine.RegisterScene("Canyon", () => Build("Canyon", new Vector3(9, 1, 20)));
            Engine.RegisterScene("Fort", () => Build("Fort", new Vector3(-9, 1, 22)));

            // Blank placeholders for the level and rule icons the screens load.
            foreach (var path in new[] { "Locations/Meadow/Icon", "Locations/Forest/Icon", "Locations/Canyon/Icon", "Locations/Fort/Icon",
                "Rules/TargetKillsRule", "Rules/TargetPointsRule", "Rules/OutOfTimeRule", "Rules/OutOfAmmoRule", "Rules/DieRule" })
            {
                Engine.RegisterResource(path, new Sprite { name = path });
            }
        }

        private static void Build(string name, Vector3 rockPosition)
        {
            var root = Make.Object(name, null).transform;
            Make.Box("Ground", root, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), null, "Terrain");
            Make.Box("Fence", root, new Vector3(0, 1, 30), new Vector3(40, 2, 0.3f), "Wood");
            Make.Box("Rock", root, rockPosition, new Vector3(2, 2, 2), "Stone");

            var playerStart = Make.Object("PlayerStart", root);
            root.gameObject.AddComponent<Scenery>().playerPositionTransforms = new[] { playerStart.transform };
        }
    }
}
