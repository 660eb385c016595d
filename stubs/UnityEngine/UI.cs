// Engine stand-in (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// UnityEngine.SceneManagement): UI data holders and taps. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    /// <summary>Loading gives the canvas root the scale factor Screen.width / referenceResolution.x.</summary>
    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>While the host's tap is handled, the pointer is over the tapped object.</summary>
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        internal GameObject pointerOver;

        public bool IsPointerOverGameObject() { return pointerOver != null; }
        public bool IsPointerOverGameObject(int pointerId) { return pointerOver != null; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (pointerOver != null) raycastResults.Add(new RaycastResult { gameObject = pointerOver });
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Empty: nothing in it is called.</summary>
    public static class SceneManager { }
}
