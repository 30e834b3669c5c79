// Stand-in for Unity's event system, host side: the example and the tests click, hover and drag UI
// objects by name. A handler's exception is logged, as Unity logs it, and does not escape.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Clicks the active scene object with that name: its click handlers, then its Button or Toggle.</summary>
        public static bool Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return false;
            var data = new PointerEventData { position = go.transform.position };
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
                Guard(() => button.onClick.Invoke());
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled && toggle.interactable)
                Guard(() => toggle.isOn = !toggle.isOn);
            return true;
        }

        /// <summary>Moves the pointer onto the active scene object with that name.</summary>
        public static bool Hover(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return false;
            var data = new PointerEventData { position = go.transform.position };
            Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            return true;
        }

        /// <summary>Drags one active scene object onto another, both by name: begin drag, drag, drop, end drag.</summary>
        public static bool Drag(string name, string target)
        {
            GameObject dragged = GameObject.Find(name);
            GameObject onto = GameObject.Find(target);
            if (dragged == null || onto == null) return false;
            var data = new PointerEventData { pointerDrag = dragged, position = dragged.transform.position };
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            data.position = onto.transform.position;
            Send<IDragHandler>(dragged, h => h.OnDrag(data));
            Send<IDropHandler>(onto, h => h.OnDrop(data));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            return true;
        }

        // Handlers on the object itself that are live: active, and enabled if they are behaviours.
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null || !go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is T handler) || c.destroyed) continue;
                if (c is Behaviour b && !b.enabled) continue;
                Guard(() => call(handler));
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { LogException(e); }
        }
    }
}
