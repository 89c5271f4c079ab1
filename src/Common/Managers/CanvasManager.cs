/*
 * Holds the canvas reference that other code reaches through Manager.Get.
 */
using UnityEngine;

namespace Common.Managers
{
    public class CanvasManager : Manager
    {
        public Canvas canvas;
    }
}
