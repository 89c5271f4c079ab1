// Stand-in for Unity's UnityEngine.EventSystems (pointer handler interfaces, pointer event data, UIBehaviour).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// This stub carries no pointer data, unlike Unity's PointerEventData, which holds position,
    /// button and more.
    /// </summary>
    public class PointerEventData
    {
    }
}
