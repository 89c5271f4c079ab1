/*
 * Holds a single flag, isDeveloper, on a MonoBehaviourSingleton.
 */
namespace Common.Behaviours
{
    public class DeveloperModeBehaviour : MonoBehaviourSingleton<DeveloperModeBehaviour>
    {
        public bool isDeveloper;
    }
}
