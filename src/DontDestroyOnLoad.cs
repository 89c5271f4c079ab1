/*
 * Keeps its GameObject alive across scene loads, set up once in Awake.
 */
using UnityEngine;

namespace Gameplay
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
