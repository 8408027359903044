// Engine stand-in (not Unity): UI controls, events and pointer events; DOTween's animation component and
// the runtime OBJ loader's component, as far as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();
        /// <summary>A copy whose listeners went through remap (Instantiate points them at the copies).</summary>
        internal UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.listeners = listeners.Select(remap).ToList();
            return e;
        }
        public void RemoveAllListeners() { listeners.Clear(); }
        protected void Raise(object[] args)
        {
            foreach (Delegate d in listeners.ToList()) Player.Guard(() => d.DynamicInvoke(args));
        }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { Raise(new object[0]); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { Raise(new object[] { arg0 }); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        /// <summary>-1 left button, -2 right button.</summary>
        public int pointerId = -1;
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        internal bool Usable { get { return interactable && isActiveAndEnabled; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// eventData is ignored here, so a click with any button raises onClick. Unity's Button
        /// returns early unless the left button was used.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Usable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool on;
        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value && group != null)
                    foreach (GameObject go in Player.objects.ToList())
                        foreach (Toggle t in go.components.OfType<Toggle>())
                            if (t != this && t.group == group && !t.destroyed) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>
        /// Any button toggles here too; Unity's Toggle reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Usable) isOn = !isOn; }
    }
    public class ToggleGroup : Behaviour { }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float current;
        /// <summary>
        /// Setting value here only clamps and raises nothing. Unity's Slider also raises
        /// onValueChanged when the clamped value changes.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public ContentType contentType;
        public string text = "";
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;
        /// <summary>Clamped to the options; onValueChanged is raised only on a change.</summary>
        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ClearOptions() { options.Clear(); current = 0; }
        public void AddOptions(List<string> names) { options.AddRange(names.Select(n => new OptionData(n))); }
    }
}

namespace DG.Tweening
{
    /// <summary>Stand-in for the tween component: playing back returns the panel to its start scale (zero).</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// The scale is set at once in this stub; DOTween plays the tween backwards over its
        /// duration.
        /// </summary>
        public void DOPlayBackwards() { transform.localScale = Vector3.zero; }
    }
}

/// <summary>Stand-in for the runtime OBJ loader's component: the loaded model's file path.</summary>
public class OBJ : MonoBehaviour
{
    public string objPath;
}
