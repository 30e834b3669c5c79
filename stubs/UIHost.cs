// Stand-in for Unity's event system, host side: the example and the tests click, hover and drag UI
// objects by name. Of the active objects with that name, the one that takes the event gets it. A
// handler's exception is logged, as Unity logs it, and does not escape.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Clicks the named object: its click handlers, then its Button or Toggle.</summary>
        public static bool Click(string name)
        {
            GameObject go = Taking(name, c => c is IPointerClickHandler || c is Button || c is Toggle);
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

        /// <summary>Moves the pointer onto the named object.</summary>
        public static bool Hover(string name)
        {
            GameObject go = Taking(name, c => c is IPointerEnterHandler);
            if (go == null) return false;
            var data = new PointerEventData { position = go.transform.position };
            Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            return true;
        }

        /// <summary>Drags one named object onto another: begin drag, drag, drop, end drag.</summary>
        public static bool Drag(string name, string target)
        {
            GameObject dragged = Taking(name, c => c is IBeginDragHandler || c is IDragHandler);
            GameObject onto = Taking(target, c => c is IDropHandler) ?? GameObject.Find(target);
            if (dragged == null || onto == null) return false;
            var data = new PointerEventData { pointerDrag = dragged, position = dragged.transform.position };
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            data.position = onto.transform.position;
            Send<IDragHandler>(dragged, h => h.OnDrag(data));
            Send<IDropHandler>(onto, h => h.OnDrop(data));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            return true;
        }

        static GameObject Taking(string name, Func<Component, bool> takes)
        {
            foreach (GameObject go in SceneObjects())
                if (go.name == name && go.activeInHierarchy && go.components.Exists(c => takes(c))) return go;
            return null;
        }

        // Handlers on the object itself that are live: enabled if they are behaviours.
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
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
