// Stands in for Unity's UI packages (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems, TextMeshPro's TMPro, Canvas): a plain stand-in of the Unity engine part, with working UI hit tests over sized RectTransforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }

    /// <summary>Current is the last enabled EventSystem. Nothing is ever selected; pointer hit tests as UIHits.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem currentValue;
        public static EventSystem current
        {
            get => IsNull(currentValue) ? null : currentValue;
            set => currentValue = value;
        }
        public GameObject currentSelectedGameObject => null;

        void OnEnable() { current = this; }
        void OnDisable() { if (currentValue == (object)this) currentValue = null; }

        /// <summary>Over a UI rect: the mouse position, or with a pointer id the touch with that finger id.</summary>
        public bool IsPointerOverGameObject() => UIHits.At(Input.mousePosition).Any();
        public bool IsPointerOverGameObject(int pointerId)
        {
            foreach (var t in Input.touchList) if (t.fingerId == pointerId) return UIHits.At(t.position).Any();
            return pointerId < 0 && IsPointerOverGameObject();
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    /// <summary>The UI hit test: every active-in-hierarchy scene object with a RectTransform of non-zero sizeDelta whose rect, in screen pixels centred on transform.position, holds the point.</summary>
    internal static class UIHits
    {
        internal static IEnumerable<GameObject> At(Vector2 p) =>
            EngineHost.FindAll<RectTransform>().Where(rt => rt.sizeDelta != Vector2.zero && Inside(rt, p)).Select(rt => rt.gameObject).ToList();
        static bool Inside(RectTransform rt, Vector2 p)
        {
            var c = rt.position;
            return Math.Abs(p.x - c.x) <= rt.sizeDelta.x / 2 && Math.Abs(p.y - c.y) <= rt.sizeDelta.y / 2;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Appends every UI rect under the pointer (see UIHits).</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) =>
            resultAppendList.AddRange(UIHits.At(eventData.position).Select(g => new RaycastResult()));
    }
}

namespace TMPro
{
    using UnityEngine.UI;

    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
