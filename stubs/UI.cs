// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI (Text, Image, Button, Slider, Toggle, InputField),
// plus the unity-ui-extensions parts the game uses (UIParticleSystem, UIProgressBar). They hold values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        // Instantiate copies the listeners (as Unity copies an event's persistent calls), pointed at the clones
        // when they target an object of the cloned tree, directly or through a lambda's captured variables.
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            // Every listener is copied here, including those added with AddListener; Unity's
            // Instantiate keeps only persistent calls and drops runtime listeners.
            foreach (var d in calls) e.calls.Add(Rebind(d, map));
            return e;
        }

        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            object target = d.Target;
            if (target is Object o) { if (map.TryGetValue(o, out var m)) return Delegate.CreateDelegate(d.GetType(), m, d.Method); return d; }
            if (target == null || !target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) return d;
            var nt = Remap(target, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            return ReferenceEquals(nt, target) ? d : Delegate.CreateDelegate(d.GetType(), nt, d.Method);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Remap(object closure, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (seen.TryGetValue(closure, out var done)) return done;
            // seen maps each closure to its result and starts with the closure itself, so closures
            // that refer to one another don't recurse forever; a closure is copied only when one
            // of its fields changed.
            seen[closure] = closure;
            var fields = closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var values = new object[fields.Length];
            bool changed = false;
            for (int i = 0; i < fields.Length; i++)
            {
                var v = values[i] = fields[i].GetValue(closure);
                if (v is Object o) { if (map.TryGetValue(o, out var m)) { values[i] = m; changed = true; } }
                else if (v != null && !(v is Delegate) && v.GetType().IsClass && v.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    values[i] = Remap(v, map, seen);
                    changed |= !ReferenceEquals(values[i], v);
                }
            }
            if (!changed) return closure;
            var copy = memberwiseClone.Invoke(closure, null);
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(copy, values[i]);
            return seen[closure] = copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    // value is kept within minValue..maxValue; a change of it fires onValueChanged.
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        void Set(float v)
        {
            v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// isOn is a plain field here with no onValueChanged event; Unity's Toggle.isOn is a
        /// property whose change notifies listeners.
        /// </summary>
        public bool isOn;
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
    }

    // unity-ui-extensions: a particle effect on the UI; only enabled is used.
    public class UIParticleSystem : MonoBehaviour { }

    // unity-ui-extensions: a progress bar; it holds fillAmount.
    public class UIProgressBar : MonoBehaviour
    {
        [SerializeField] float m_FillAmount;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = value; }
    }
}
