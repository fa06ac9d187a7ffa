// Stands in for Unity's UI packages (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems, TextMeshPro's TMPro, Canvas): a plain stand-in of the Unity engine part, with working UI hit tests over sized RectTransforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int index;
        public Vector2 screenPosition;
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
        public GameObject firstSelectedGameObject;
        public void SetSelectedGameObject(GameObject selected) { }

        void OnEnable() { current = this; }
        void OnDisable() { if (currentValue == (object)this) currentValue = null; }

        /// <summary>Over a UI rect: the mouse position, or with a pointer id the touch with that finger id.</summary>
        public bool IsPointerOverGameObject() => UIHits.At(Input.mousePosition).Any();
        public bool IsPointerOverGameObject(int pointerId)
        {
            foreach (var t in Input.touchList) if (t.fingerId == pointerId) return UIHits.At(t.position).Any();
            return pointerId < 0 && IsPointerOverGameObject();
        }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) =>
            raycastResults.AddRange(UIHits.At(eventData.position).Select(g => new RaycastResult { gameObject = g, screenPosition = eventData.position }));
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
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public bool isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public float value, minValue, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Appends every UI rect under the pointer (see UIHits).</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) =>
            resultAppendList.AddRange(UIHits.At(eventData.position).Select(g => new RaycastResult { gameObject = g, screenPosition = eventData.position }));
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class LayoutElement : UIBehaviour { }
}

namespace TMPro
{
    using UnityEngine.UI;

    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, Center = 514, Left = 513, Right = 516 }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

    public class TMP_FontAsset : UnityEngine.Object { }

    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
        public bool enableAutoSizing;
        public TextAlignmentOptions alignment;
        public FontStyles fontStyle;
        public TMP_FontAsset font;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
