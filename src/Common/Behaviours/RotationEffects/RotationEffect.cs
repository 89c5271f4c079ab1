/*
 * Abstract serializable base whose subclasses produce a rotation each time they are asked.
 */
using System;
using UnityEngine;

namespace Common.Behaviours.RotationEffects
{
    [Serializable]
    public abstract class RotationEffect
    {
        public abstract Quaternion GetCurrentRotation();
    }
}
