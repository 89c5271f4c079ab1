/*
 * Endless enumerators over a list that read its count again at every step and stop only once the
 * list is empty.
 */
using System.Collections.Generic;

namespace Common.Utils
{
    public static class Enumerators
    {
        public static IEnumerator<T> Loop<T>(IList<T> list)
        {
            while (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    yield return list[i];
                }
            }
        }

        public static IEnumerator<T> RandomButNotPrevious<T>(IList<T> list)
        {
            int previous = -1;
            while (list.Count > 0)
            {
                int index;
                // Any index may be picked on the first step, when the list has a single item, or
                // when the list has shrunk below previous.
                if (previous < 0 || previous >= list.Count || list.Count == 1)
                {
                    index = UnityEngine.Random.Range(0, list.Count);
                }
                else
                {
                    // Draws from one slot fewer and moves any index at or above previous up by
                    // one: with 4 items and previous 1, the draws 0, 1 and 2 become 0, 2 and 3.
                    index = UnityEngine.Random.Range(0, list.Count - 1);
                    if (index >= previous)
                    {
                        index++;
                    }
                }

                previous = index;
                yield return list[index];
            }
        }
    }
}
