// Stand-in for Unity's EventSystems: the pointer handler interfaces and the event data the game's
// handlers read. No raycasts are made; the host names the object a pointer event goes to (UIHost.cs).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}
