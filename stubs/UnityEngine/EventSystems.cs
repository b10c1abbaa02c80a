// Stand-in for Unity's event system (not available here): each frame it turns the pointer that
// the host sets into the events a phone's touch produces, sent to the topmost graphic under the
// pointer as Unity's graphic raycaster finds it (raycast targets only, not behind a CanvasGroup
// that blocks raycasts, not inside a panel animated out of view): initialize-potential-drag on
// press, begin-drag past the 10 pixel threshold, drag on each move, pointer-up and click on release.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, whereas Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition, delta;
        public bool dragging, eligibleForClick;
        public GameObject pointerPress, pointerDrag, rawPointerPress;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// This is a fixed constant, whereas Unity's EventSystem has a settable per-instance
        /// property that starts at 10.
        /// </summary>
        public const int pixelDragThreshold = 10;
        static PointerEventData pointer;

        /// <summary>
        /// Only the left mouse button is read, and no enter, exit, drop or scroll events are sent,
        /// unlike Unity's standalone input module.
        /// </summary>
        internal static void Process()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                GameObject hit = Raycast(position);
                pointer = new PointerEventData(null) { position = position, pressPosition = position, rawPointerPress = hit, eligibleForClick = true };
                pointer.pointerPress = Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(pointer), true)
                    ?? Handler<IPointerClickHandler>(hit) ?? Handler<IPointerUpHandler>(hit);
                pointer.pointerDrag = Handler<IDragHandler>(hit);
                Execute<IInitializePotentialDragHandler>(pointer.pointerDrag, h => h.OnInitializePotentialDrag(pointer), false);
            }
            else if (pointer != null && Input.GetMouseButton(0))
            {
                pointer.delta = position - pointer.position;
                pointer.position = position;
                if (pointer.pointerDrag == null) return;
                if (!pointer.dragging && (position - pointer.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
                {
                    Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer), false);
                    pointer.dragging = true;
                    if (pointer.pointerPress != pointer.pointerDrag)
                    {
                        Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer), false);
                        pointer.eligibleForClick = false;
                        pointer.pointerPress = null;
                    }
                }
                if (pointer.dragging && pointer.delta.sqrMagnitude > 0)
                    Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer), false);
            }
            else if (pointer != null && Input.GetMouseButtonUp(0))
            {
                pointer.delta = position - pointer.position;
                pointer.position = position;
                GameObject over = Raycast(position);
                Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer), false);
                if (pointer.eligibleForClick && pointer.pointerPress != null && pointer.pointerPress == Handler<IPointerClickHandler>(over))
                    Execute<IPointerClickHandler>(pointer.pointerPress, h => h.OnPointerClick(pointer), false);
                if (pointer.dragging) Execute<IEndDragHandler>(pointer.pointerDrag, h => h.OnEndDrag(pointer), false);
                pointer = null;
            }
        }

        /// <summary>The first object, from this one up its parents, with an enabled handler of type T.</summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (t.gameObject.components.Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            return null;
        }

        static GameObject Execute<T>(GameObject go, System.Action<T> call, bool hierarchy) where T : class
        {
            GameObject target = hierarchy ? Handler<T>(go) : go;
            if (target == null || !target) return null;
            var handlers = target.components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
            foreach (T h in handlers)
            {
                try { call(h); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0 ? target : null;
        }

        /// <summary>The topmost raycast-target graphic under a screen point, in draw (hierarchy) order.</summary>
        public static GameObject Raycast(Vector2 screenPosition)
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Vector3 world = camera.ScreenToWorldPoint(screenPosition);
            foreach (GameObject go in StandInEngine.HierarchyOrder().Reverse())
            {
                Graphic g = go.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !g.isActiveAndEnabled || !Receives(go)) continue;
                RectTransform rect = g.rectTransform;
                Vector3 center = rect.position, scale = rect.lossyScale;
                // The rect's position is taken as its center and rotation is ignored, whereas
                // Unity's raycaster takes the pivot and the whole rect transform into account.
                float hw = System.Math.Abs(rect.sizeDelta.x * scale.x) / 2, hh = System.Math.Abs(rect.sizeDelta.y * scale.y) / 2;
                if (world.x >= center.x - hw && world.x <= center.x + hw && world.y >= center.y - hh && world.y <= center.y + hh) return go;
            }
            return null;
        }

        static bool Receives(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && group.isActiveAndEnabled && !group.blocksRaycasts) return false;
                Animator animator = t.gameObject.GetComponent<Animator>();
                // Unity's raycaster has no animator test; it goes only by where the graphic is
                // drawn.
                if (animator != null && animator.isActiveAndEnabled && animator.offscreen) return false;
            }
            return true;
        }
    }
}
