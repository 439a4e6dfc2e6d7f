// Stand-in for Unity's UI package (UnityEngine.UI), UnityEngine.Events and
// UnityEngine.EventSystems: graphics with colours and cross-fades, buttons, toggles and their
// groups, events and the pointer handler interfaces. The host delivers pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToList()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>The colour of the last CrossFadeColor, which Unity applies on top of color.</summary>
        public Color crossFadeColor = Color.white;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.FadeTo(alpha, duration, ignoreTimeScale);

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            // Unity tweens the colour over the duration. Here crossFadeColor takes the target at
            // once, and only the alpha fades, and only when useAlpha is set.
            crossFadeColor = targetColor;
            if (useAlpha) canvasRenderer.FadeTo(targetColor.a, duration, ignoreTimeScale);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { disabledColor = Color.grey };

        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.toggles.Remove(this); m_Group = value; m_Group?.toggles.Add(this); }
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                // Unity keeps a toggle on when it is the last one on in a group without
                // switch-off. This setter lets it go off, so only the click handler below refuses.
                if (value == m_IsOn) return;
                m_IsOn = value;
                if (value) group?.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A click flips the toggle, but the one that is on in a group without switch-off stays on.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable() || (isOn && group != null && !group.allowSwitchOff)) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.Where(t => t != toggle)) other.isOn = false;
        }

        public void SetAllTogglesOff()
        {
            foreach (var t in toggles) t.isOn = false;
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Records the last rebuilt layout; nothing is laid out here.</summary>
        public static RectTransform LastRebuilt;

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) => LastRebuilt = layoutRoot;
    }
}
