// Stand-in for Unity's UI (UnityEngine.UI, EventSystems, CanvasGroup): components that hold their
// state, buttons that invoke their listeners, and rectangle hit tests. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen points are taken as the canvas's own units: the rect centred on its position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 scale = rect.lossyScale;
            Vector3 centre = rect.position;
            return System.Math.Abs(screenPoint.x - centre.x) <= rect.sizeDelta.x * scale.x / 2f
                && System.Math.Abs(screenPoint.y - centre.y) <= rect.sizeDelta.y * scale.y / 2f;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_Listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material = new Material();
        public RectTransform rectTransform { get { return gameObject.GetComponent<RectTransform>() ?? gameObject.AddTransform<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        public EventSystem() { s_Systems.Add(this); }
        /// <summary>
        /// A system counts from construction until it compares equal to null, whether enabled or
        /// not; in Unity, current follows systems as they are enabled and disabled.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }
    }
    public class StandaloneInputModule : Behaviour { }
}
