/*
 * Holds tunable gameplay, input, camera and store-link values as public fields of one component,
 * which Unity serializes and shows in the Inspector. Other code can read them through the
 * MonoBehaviourSingleton base instead of having them passed around. The initializers are only
 * defaults for a newly added component, and values saved in a scene or prefab replace them.
 */
using Common.Utils;
using UnityEngine;

namespace Gameplay
{
    public class GlobalConfig : MonoBehaviourSingleton<GlobalConfig>
    {
        public EaseType cameraFovZoomInEaseType;
        public EaseType cameraFovZoomOutEaseType;

        public int bestTargetPoints = 100;
        /// <summary>
        /// Linear(0, 1, 1, 0) falls from 1 at time 0 to 0 at time 1, so evaluating at 0.25 gives
        /// 0.75.
        /// </summary>
        public AnimationCurve bestTargetPointsCurve = AnimationCurve.Linear(0, 1, 1, 0);
        public float beforeSuccessWaitDuration = 1;
        public float beforeFailureWaitDuration = 0.5f;

        /// <summary>
        /// The header only labels the Inspector, and its group runs down to the next header.
        /// </summary>
        [Header("Input")]
        public float rotationSpeedX = 5;
        public float rotationSpeedY = 3.5f;
        public float weaponSmoothSpeed = 5;
        public float weaponMaxShakeSize = 10;
        public float weaponStaticShakeFactor = 0.5f;
        public float arrowShootPower = 10;
        public float arrowFlyingShakeFactor = 0.05f;
        public float arrowHitShakeDuration = 0.5f;
        public float arrowHitShakeLengthMin = 0.5f;
        public float arrowHitShakeLengthMax = 1.5f;
        public float arrowHitShakePower = 0.5f;
        /// <summary>
        /// Range limits only the Inspector slider, and values assigned in code are not clamped.
        /// </summary>
        [Range(0, 3)]
        public float arrowHitShakeDamp = 0.5f;

        public float windMaxPower = 10;

        public float runHitCameraMaxDuration = 2;

        [Header("Main Camera Fov Animation")]
        public float cameraFovMain = 60;
        public float cameraFovZoom = 40;
        public float cameraFovZoomInDuration = 0.5f;
        public float cameraFovZoomOutDuration = 0.25f;

        public float enemyKnockoffPower = 10;

        public string seeOtherGamesAndroid =
            "https://play.google.com/store/apps/developer?id=Example+Studio";
        public string seeOtherGamesIOS =
            "https://itunes.apple.com/us/developer/example-studio/id0000000000";

        public string iOSAppId = string.Empty;
    }
}
