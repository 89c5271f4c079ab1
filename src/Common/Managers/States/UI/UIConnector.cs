/*
 * Base class for the components that link a UI prefab to its state; AssertNotNull throws at the
 * first unset reference and names its position in the argument list.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Common.Managers.States.UI
{
    public class UIConnector : MonoBehaviour
    {
        protected void AssertNotNull(params Object[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    throw new Exception(GetType().Name + ": reference no. " + i + " is not set!");
                }
            }
        }
    }
}
