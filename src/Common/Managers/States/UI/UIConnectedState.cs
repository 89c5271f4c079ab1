/*
 * Ties a state to a piece of UI. On start, a copy of connectorPrefab's GameObject is made under
 * the canvas from Manager.Get<CanvasManager>() and its T component is kept. Freezing hides the
 * copy, unfreezing shows it again, and finishing destroys it.
 */
using UnityEngine;

namespace Common.Managers.States.UI
{
    public class UIConnectedState<T> : State where T : UIConnector
    {
        public T connectorPrefab;
        protected T connector;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            if (connectorPrefab == null)
            {
                throw new System.Exception(GetType().Name + " has no connector prefab!");
            }

            // Removes any connector still held from an earlier start, so the state never holds two
            // copies.
            DestroyConnector();
            Canvas canvas = Manager.Get<CanvasManager>().canvas;
            GameObject connectorGameObject = Instantiate(connectorPrefab.gameObject, canvas.transform);
            connectorGameObject.SetActive(true);
            connector = connectorGameObject.GetComponent<T>();
        }

        public override void FreezeState()
        {
            base.FreezeState();
            if (connector != null)
            {
                connector.gameObject.SetActive(false);
            }
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            if (connector != null)
            {
                connector.gameObject.SetActive(true);
            }
        }

        public override void FinishState()
        {
            base.FinishState();
            DestroyConnector();
        }

        private void DestroyConnector()
        {
            if (connector != null)
            {
                // Destroy takes effect only at the end of the frame, so the object is deactivated
                // first to hide it at once.
                connector.gameObject.SetActive(false);
                Destroy(connector.gameObject);
                connector = null;
            }
        }
    }
}
