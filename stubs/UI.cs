// Stand-in for Unity UI (uGUI) and UnityEvent: the components and members the game calls. Nothing
// is laid out or drawn; clicks and drags come from the host (see UIHost.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A call set up in the Inspector: a method by name on an object, with an optional stored argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    // Persistent calls are serialized, so Instantiate copies them (pointing into the copy); the
    // runtime listeners are not, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Host: adds a call as the Inspector would hold it.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            if (m_PersistentCalls == null) m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        internal void InvokePersistent(bool hasValue, object value)
        {
            if (m_PersistentCalls == null) return;
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                Type type = call.target.GetType();
                MethodInfo method;
                object[] args;
                if (call.argument != null)
                {
                    method = Host.FindMethod(type, call.methodName, 1);
                    args = new[] { call.argument };
                }
                else
                {
                    method = hasValue ? Host.FindMethod(type, call.methodName, 1) : null;
                    args = new[] { value };
                    if (method == null)
                    {
                        method = Host.FindMethod(type, call.methodName, 0);
                        args = new object[0];
                    }
                }
                if (method == null)
                {
                    Host.LogException(new MissingMethodException(type.Name, call.methodName));
                    continue;
                }
                if (args.Length == 1) args[0] = Convert(args[0], method.GetParameters()[0].ParameterType);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (to.IsPrimitive || to.IsEnum))
                return to.IsEnum ? Enum.ToObject(to, value) : System.Convert.ChangeType(value, to);
            return value;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            if (listeners == null) listeners = new List<UnityAction>();
            listeners.Add(call);
        }

        /// <summary>Clears the listeners added from script; the persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() { listeners?.Clear(); }

        public void Invoke()
        {
            InvokePersistent(false, null);
            if (listeners == null) return;
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokePersistent(true, arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        [NonSerialized] Material material;

        // Each graphic draws with its own material of the default UI shader.
        public virtual Material materialForRendering
        {
            get { return material ?? (material = new Material(Shader.CreateHidden("UI/Default")) { name = "Default UI Material" }); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float m_MinValue;
        float m_MaxValue = 1f;
        float m_Value;

        public RectTransform fillRect;

        // The value is kept within the bounds, also when the bounds change.
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // A new value is announced to onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine
{
    // In Unity's UnityEngine namespace, not UnityEngine.UI.
    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
