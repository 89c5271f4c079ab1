/*
 * Base class for states driven by StateMachineManager; every hook is empty, so a subclass
 * overrides only the ones it needs.
 */
using UnityEngine;

namespace Common.Managers.States
{
    public class State : MonoBehaviour
    {
        public virtual void StartState(StartParameter parameter)
        {
        }

        public virtual void UpdateState()
        {
        }

        public virtual void FreezeState()
        {
        }

        public virtual void UnfreezeState()
        {
        }

        public virtual void FinishState()
        {
        }
    }
}
