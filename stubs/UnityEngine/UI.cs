// Stand-in for Unity's UI package (not available here): graphics with colour and raycast target,
// Image with its fill settings, Text, Button with onClick, CanvasGroup, the ScrollRect whose drag
// handlers move its content by the pointer's movement along the enabled axes, and the grid layout
// group that AutoGridLayout extends.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the button's own interactable flag is checked here; Unity also honours the
            // interactable flag of enclosing CanvasGroups and reacts only to the left button.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        Vector2 pointerStart, contentStart;
        bool dragging;

        Vector2 LocalCursor(Vector2 screen)
        {
            return transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screen));
        }

        public void OnInitializePotentialDrag(PointerEventData eventData) { }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            pointerStart = LocalCursor(eventData.position);
            contentStart = content.anchoredPosition;
            dragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !isActiveAndEnabled) return;
            Vector2 position = contentStart + (LocalCursor(eventData.position) - pointerStart);
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            // Content follows the pointer freely: there is no bounds clamp, elasticity or inertia,
            // all of which Unity's ScrollRect applies by default.
            content.anchoredPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        protected readonly List<RectTransform> rectChildren = new List<RectTransform>();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>Collects the active children that the layout arranges.</summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            rectChildren.Clear();
            // Every active RectTransform child is collected here; Unity skips children whose
            // LayoutElement has ignoreLayout set.
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i) is RectTransform child && child.gameObject.activeInHierarchy) rectChildren.Add(child);
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }
}
