/*
 * Runs a stack of State components found in the scene by type with FindObjectOfType, and calls
 * UpdateState on the top one each frame. SetState finishes and replaces the top state. PushState
 * freezes the top state and starts a new one above it. PopState finishes the top state and
 * unfreezes the one it uncovers. A type that is not found in the scene is logged as an error and
 * leaves the stack unchanged.
 */
using System.Collections.Generic;
using Common.Managers.States;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Common.Managers
{
    public class StateMachineManager : Manager
    {
        private readonly List<State> states = new List<State>();

        public State currentState
        {
            get { return states.Count > 0 ? states[states.Count - 1] : null; }
        }

        public void SetState<T>(StartParameter parameter = null) where T : State
        {
            T state = FindState<T>();
            if (state == null)
            {
                return;
            }

            if (states.Count > 0)
            {
                // The state is taken off the stack before FinishState runs, so inside FinishState
                // currentState already returns the state below it, or null.
                State finished = currentState;
                states.RemoveAt(states.Count - 1);
                finished.FinishState();
            }
            StartOnTop(state, parameter);
        }

        public void PushState<T>(StartParameter parameter = null) where T : State
        {
            T state = FindState<T>();
            if (state == null)
            {
                return;
            }

            if (states.Count > 0)
            {
                currentState.FreezeState();
            }
            StartOnTop(state, parameter);
        }

        public void PopState()
        {
            if (states.Count == 0)
            {
                return;
            }

            State finished = currentState;
            states.RemoveAt(states.Count - 1);
            finished.FinishState();

            if (states.Count > 0)
            {
                State resumed = currentState;
                Debug.Log("State resumed: " + resumed.GetType().Name);
                resumed.UnfreezeState();
            }
        }

        public void PopStatesUntil<T>() where T : State
        {
            // Stops with one state left even when none of them is a T, so the bottom state is
            // never popped here, and each state uncovered on the way is unfrozen.
            while (states.Count > 1 && !IsCurrentStateA<T>())
            {
                PopState();
            }
        }

        public bool IsCurrentStateA<T>() where T : State
        {
            return currentState is T;
        }

        private void Update()
        {
            State state = currentState;
            if (state != null)
            {
                state.UpdateState();
            }
        }

        private void StartOnTop(State state, StartParameter parameter)
        {
            states.Add(state);
            Debug.Log("State started: " + state.GetType().Name);
            // The state is added before StartState runs, so inside StartState currentState already
            // returns this state.
            state.StartState(parameter);
        }

        private T FindState<T>() where T : State
        {
            T state = Object.FindObjectOfType<T>();
            if (state == null)
            {
                Debug.LogError("Couldn't find state " + typeof(T).Name + "!");
            }
            return state;
        }
    }
}
