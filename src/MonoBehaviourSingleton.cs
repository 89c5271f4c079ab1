/*
 * Gives static access to the scene's T, found with FindObjectOfType and found again once the
 * stored one has been destroyed.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T get
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
