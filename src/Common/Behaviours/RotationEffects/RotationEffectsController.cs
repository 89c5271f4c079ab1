using System.Collections.Generic;
using UnityEngine;

namespace Common.Behaviours.RotationEffects
{
    public class RotationEffectsController
    {
        private readonly SortedList<int, RotationEffect> modifiers = new SortedList<int, RotationEffect>();
        private readonly bool reverseOrder;

        /// <summary>
        /// Modifiers are multiplied by ascending order: the lowest one is applied outermost, the
        /// others in its space. reverseOrder multiplies them the other way round.
        /// </summary>
        public RotationEffectsController(bool reverseOrder)
        {
            this.reverseOrder = reverseOrder;
        }

        public void AddModifier(int order, RotationEffect modifier)
        {
            modifiers[order] = modifier;
        }

        public Quaternion CalculateCurrentRotation()
        {
            var rotation = Quaternion.identity;
            foreach (var modifier in modifiers.Values)
            {
                if (reverseOrder)
                {
                    rotation = modifier.GetCurrentRotation() * rotation;
                }
                else
                {
                    rotation = rotation * modifier.GetCurrentRotation();
                }
            }

            return rotation;
        }
    }
}
