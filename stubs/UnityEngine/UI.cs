// A stand-in for the Unity engine, which can't be had here: the UI image and pointer events that
// src/ calls.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
