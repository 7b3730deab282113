// Stand-in for Unity's UI package (UnityEngine.UI): Graphic, Text, Image, Button, ScrollRect, Scrollbar,
// CanvasScaler, plus UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.EventSystems and
// UnityEngine.SceneManagement as the scripts use them. Nothing renders; state is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (rt != null && sprite != null)
            {
                rt.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public Scrollbar verticalScrollbar;
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        public Vector2 referenceResolution = new Vector2(800, 600);
        public float referencePixelsPerUnit = 100;
        public float matchWidthOrHeight;
        public ScreenMatchMode screenMatchMode;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;

        public EventSystem()
        {
            // Every new EventSystem becomes current as soon as it is constructed, even if it is
            // never enabled, whereas Unity picks current from the event systems that are enabled.
            current = this;
        }

        /// <summary>Nothing is rendered, so nothing is ever under the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// This always reports a scene named Main at build index 0, unlike Unity, which returns the
        /// scene that is actually loaded.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = "Main", buildIndex = 0 }; }
    }
}
