/*
 * Launches a physics arrow, steers it in flight, and sticks it into whatever it first hits. Go
 * gives the arrow an impulse and sets it flying. Each FixedUpdate then applies wind and turns the
 * arrow to face its velocity. On collision the arrow drops its physics, stops the ArrowSmudge
 * trail, and reports a HitInfo to the enemy or scenery callback. After that it shakes
 * transformToShake with a damped sine.
 */
using Common.Managers;
using UnityEngine;

namespace Gameplay.Player
{
    [RequireComponent(typeof(ArrowSmudge))]
    public class Arrow : MonoBehaviour
    {
        public class HitInfo
        {
            public Arrow arrow;
            public Vector3 hitPoint;
            /// <summary>
            /// This is the arrow's forward axis at the moment of contact, not the surface normal.
            /// </summary>
            public Vector3 hitDir;
            public Vector3 hitNormal;
            public GameObject hitGameObject;
        }

        public delegate void OnHit(ShootingManager.ShootInput input, HitInfo hitInfo);

        private const float EP = (float)System.Math.E;

        public Transform transformToShake;
        private Rigidbody body;
        private Animator arrowAnimator;
        private ArrowSmudge arrowSmudge;
        /// <summary>
        /// This comes from the shot input, and FixedUpdate scales it by GlobalConfig.windMaxPower.
        /// Its sign picks the arrow's right or left.
        /// </summary>
        private float wind;
        private ShootingManager.ShootInput input;

        private Arrow.OnHit onHitEnemy;
        private Arrow.OnHit onHitScenery;
        private Mode mode;

        private float shakeStartTime;
        private float shakeLength;
        private bool hitHardSurface;

        enum Mode
        {
            WAITING_FOR_INIT,
            FLYING,
            HIT
        }

        /// <summary>
        /// Go must run before the arrow can fly, because it caches the Rigidbody. It delivers speed
        /// as a single impulse, so launch velocity is speed divided by the body's mass.
        /// </summary>
        public void Go(
            ShootingManager.ShootInput input,
            Arrow.OnHit onHitEnemy,
            Arrow.OnHit onHitScenery
        )
        {
            this.onHitEnemy = onHitEnemy;
            this.onHitScenery = onHitScenery;

            this.input = input;
            float speed = input.speed;
            wind = input.wind;

            body = GetComponent<Rigidbody>();
            body.AddForce(transform.forward * speed, ForceMode.Impulse);
            mode = Mode.FLYING;
        }

        void FixedUpdate()
        {
            // Once the Rigidbody is destroyed after a hit, this check turns false and wind stops
            // acting on the stuck arrow.
            if (body != null)
            {
                body.AddForce(
                    transform.right * wind * MonoBehaviourSingleton<GlobalConfig>.get.windMaxPower, ForceMode.Acceleration);
            }

            if (mode == Mode.FLYING)
            {
                LookAtVelocityDirPlusRandom();
            }
            else if (mode == Mode.HIT && hitHardSurface)
            {
                Shake();
            }
        }

        void LookAtVelocityDirPlusRandom()
        {
            // Below 1 unit per second the heading is left unchanged, which keeps LookRotation away
            // from a near-zero direction.
            if (body.velocity.magnitude > 1f)
            {
                Vector3 target = Vector3.Lerp(body.velocity.normalized, UnityEngine.Random.insideUnitSphere,
                    0f);
                body.MoveRotation(Quaternion.LookRotation(target, Vector3.up));
            }
        }

        void Shake()
        {
            // After the duration passes nothing more is written, so the last angle stays on
            // transformToShake.
            if (Time.time < shakeStartTime + MonoBehaviourSingleton<GlobalConfig>.get.arrowHitShakeDuration)
            {
                float timeElapsed = Time.time - shakeStartTime;
                float y = Damp(timeElapsed);
                transformToShake.localEulerAngles = new Vector3(0f, y, 0f);
            }
        }

        float Damp(float timeElapsed)
        {
            // One swing lasts a tenth of shakeLength seconds; the power is the first swing's angle
            // in radians, and each swing multiplies it by EP to the power of minus the damp.
            float swings = timeElapsed / (shakeLength * 0.1f);
            float amplitude = MonoBehaviourSingleton<GlobalConfig>.get.arrowHitShakePower * Mathf.Rad2Deg;
            float decay = Mathf.Pow(EP, -MonoBehaviourSingleton<GlobalConfig>.get.arrowHitShakeDamp * swings);
            // With power 0.1 rad (5.73 degrees), damp 2 and shakeLength 1, at 0.025 s swings is
            // 0.25 and the sine is 1, so the angle is 5.73 × e^-0.5 ≈ 3.5 degrees.
            return amplitude * decay * Mathf.Sin(2f * Mathf.PI * swings);
        }

        void OnCollisionEnter(Collision collision)
        {
            // Velocity is zeroed first because Destroy only takes effect at the end of the frame.
            // Removing the Collider keeps later physics steps from raising this handler again.
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
            Destroy(body);
            Destroy(GetComponent<Collider>());
            GetComponent<ArrowSmudge>().StopShowingLine();

            transform.SetParent(collision.transform, true);

            // bulletHole
            Manager.Get<ShootingManager>().SpawnBulletHole(collision);

            HitInfo hitInfo = new HitInfo
            {
                arrow = this,
                hitPoint = collision.contacts[0].point,
                hitDir = transform.forward,
                hitNormal = collision.contacts[0].normal,
                hitGameObject = collision.gameObject
            };
            // Only the layer named "Enemy" goes to onHitEnemy; every other layer goes to the
            // scenery callback.
            if (LayerMask.LayerToName(collision.gameObject.layer) == "Enemy")
            {
                onHitEnemy(input, hitInfo);
            }
            else
            {
                onHitScenery(input, hitInfo);
            }

            mode = Mode.HIT;
            shakeStartTime = Time.time;
            shakeLength = UnityEngine.Random.Range(MonoBehaviourSingleton<GlobalConfig>.get.arrowHitShakeLengthMin,
                MonoBehaviourSingleton<GlobalConfig>.get.arrowHitShakeLengthMax);
            // Only objects tagged Wood or Stone make the arrow shake. The random shakeLength sets
            // the swing period that Damp uses.
            hitHardSurface = collision.gameObject.tag == "Wood" || collision.gameObject.tag == "Stone";
            transformToShake.localEulerAngles = Vector3.zero;
        }
    }
}
