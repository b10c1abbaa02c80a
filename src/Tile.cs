/*
 * Drives one board cell: its value, its sprites, its slide-and-crop merge motion and its swipe
 * input. Writing the Number property is the only path that restyles the cell; zero hides it
 * through SetEmpty, and values 1 to 8 choose sprites in ApplyStyle. Each frame, Update moves a
 * tile that GameManager.instance has selected one cell closer to the merge cell, one ring at a
 * time, and uses shared per-ring counters to decide when the next ring starts and when the merge
 * cell plays its animation. When no core merge applies, Update can instead slide the tile onto the
 * cell at jokerRow, jokerCol. The drag handlers turn a swipe of 0.3 world units into one
 * GameManager.instance.Move call while still forwarding events to the parent ScrollRect, and the
 * other public methods fire animator triggers, sounds, pop-ups and particles or hand control back
 * to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tile : MonoBehaviour, IBeginDragHandler,IDragHandler, IPointerUpHandler,IInitializePotentialDragHandler{

    /// <summary>
    /// World-space point recorded when a pointer goes down on a base tile. OnDrag measures the
    /// swipe from here, so it only means something while isDragging is true.
    /// </summary>
    private Vector2 startPosition;
    /// <summary>
    /// Latest world-space pointer point during a drag, overwritten on every OnDrag call before the
    /// distances are computed.
    /// </summary>
    private Vector2 endPosition;
    /// <summary>
    /// Set on pointer-down and cleared as soon as a Move is issued, so one gesture produces at most
    /// one move even if the finger keeps travelling past the threshold.
    /// </summary>
    private bool isDragging = false;
    private bool flip = false;
    private float distance;
    private float maxEndPositionX;
    private float minDistanceX;
    /// <summary>
    /// Filled in Awake from this object's own Image, so any inspector value is replaced. Its fill
    /// settings change during a core merge, and fillAmount is put back to 1 when the step ends.
    /// </summary>
    public Image tileImage;
    /// <summary>
    /// Taken from this object's Animator in Awake. Every animation method switches its culling mode
    /// to AlwaysAnimate before setting a trigger.
    /// </summary>
    public Animator tileAnim;
    /// <summary>
    /// Row and column of this cell in GameManager.instance.AllTiles. Update adds or subtracts one
    /// from them to find the neighbour to slide toward, and the drag handlers pass them to Move as
    /// the swipe origin.
    /// </summary>
    public int indRow;
    public int indCol;
    /// <summary>
    /// Cell in AllTiles that the joker slide in Update moves this tile toward once jokerMergeActive
    /// is set.
    /// </summary>
    public int jokerRow,jokerCol;
    /// <summary>
    /// Set only by the joker coroutines after their delay. Update tests it in an else branch, so a
    /// core merge on this tile takes priority in any frame where both would apply.
    /// </summary>
    public bool jokerMergeActive;
    /// <summary>
    /// Position restored after the joker slide ends. It is separate from basePosition, which the
    /// core merge restores.
    /// </summary>
    public Vector2 baseMergePosition;
    /// <summary>
    /// Gate for every input handler. A tile with this false ignores pointer events entirely and
    /// does not forward them to the ScrollRect.
    /// </summary>
    public bool baseTile;
    /// <summary>
    /// Cleared when the joker slide reaches its target cell.
    /// </summary>
    public bool jokerTile;
    /// <summary>
    /// Together with GameManager.instance.mergeStart, this enables the core merge branch of Update.
    /// The tile clears it itself after its one-cell step, so each selection moves the tile exactly
    /// once.
    /// </summary>
    public bool mergeSelected;
    /// <summary>
    /// Grid position the tile jumps back to after a core merge step, so the slot is in place when
    /// it later receives a new value.
    /// </summary>
    public Vector2 basePosition;
    public int mergeDistance;
    public int mergeRow;
    public int mergeColoumn;
    /// <summary>
    /// The six distance flags are tested in order from One to Six and only the first true one is
    /// used. It selects which of GameManager.instance's counters, mergeDistanceOne to
    /// mergeDistanceSix, the tile decrements when it arrives.
    /// </summary>
    public bool distanceOne;
    public bool distanceTwo;
    public bool distanceThree;
    public bool distanceFour;
    public bool distanceFive;
    public bool distanceSix;
    public bool merged;
    /// <summary>
    /// Step size for MoveTowards in anchored units per second. For example, 600 at a 0.02 s frame
    /// moves the tile 12 units that frame, and the last step lands exactly on the target.
    /// </summary>
    public int mergeSpeed;
    /// <summary>
    /// Final fillAmount of the crop. The tile shrinks from a full image toward this fraction while
    /// it slides.
    /// </summary>
    public float cropAmount;
    public bool isJokerSlot;
    /// <summary>
    /// Marks that the Filled mode, fill direction and sibling order are already set for the current
    /// step, so that setup runs once per step rather than every frame.
    /// </summary>
    private bool cropping;
    /// <summary>
    /// Interpolation parameter for the crop, advanced by Time.deltaTime * speed. Mathf.Lerp clamps
    /// values above 1, so fillAmount rests at cropAmount after 1/speed seconds (0.2 s at the
    /// default speed of 5). It is reset to 0 when the step ends.
    /// </summary>
    private float tParam = 0;
    private bool showPoints;
    /// <summary>
    /// One-shot flag. While it is true, the next non-zero assignment to Number skips SetVisible and
    /// clears the flag, leaving the images hidden so an appear animation can reveal them.
    /// </summary>
    public bool appearActive;
    /// <summary>
    /// Backing value of Number. Writing it directly skips all the styling and visibility changes
    /// done by the property setter.
    /// </summary>
    public int number;
    /// <summary>
    /// Countdown used only while the value is 7. Each count from 7 to 1 picks its own sprite in
    /// ApplyStyle and its own trigger in the appear and joker-merge animations, and 0 sets
    /// firstPassive. ResetNumber puts it back to 7.
    /// </summary>
    public int jokerCount = 7;
    /// <summary>
    /// One-shot handoff flag read by CullingModeCompletely, which clears it and then sets
    /// GameManager.instance.mergeStart, letting the core merge in Update begin.
    /// </summary>
    public bool coreMerged;
    /// <summary>
    /// Set when the tile is styled as 7 with jokerCount at 0. The next styling as 8 then plays
    /// PassiveAnimation instead of setting the plain sprite, and clears this flag.
    /// </summary>
    public bool firstPassive;
    /// <summary>
    /// When true, it suppresses the Joker Position trigger for one styling as 7 with jokerCount 7,
    /// then clears itself.
    /// </summary>
    public bool positionPassive;
    /// <summary>
    /// Looked up by name in Awake. It is shown only while the value is 7 and hidden for every other
    /// value, including empty.
    /// </summary>
    public GameObject TileEffects;
    /// <summary>
    /// RectTransform of this cell. Other tiles read it through AllTiles to get their slide targets,
    /// so its anchoredPosition is both where this tile is drawn and a waypoint for its neighbours.
    /// </summary>
    public RectTransform tileTransform;
    /// <summary>
    /// Child at index 1 that holds the points pop-up. ExtraPoints activates it and drives its
    /// Animator and Text.
    /// </summary>
    public GameObject childTile;
    public Animator childAnim;
    public Text childText;
    /// <summary>
    /// Image on child index 0 that shows the die face. It receives a dice sprite only for values 1
    /// to 6 and is made transparent for 7, 8 and empty.
    /// </summary>
    private Image childFirstImg;

    /// <summary>
    /// Crop rate multiplier applied to Time.deltaTime when advancing tParam.
    /// </summary>
    public float speed = 5f;
    public bool jokerPassiveStart = true;

    /// <summary>
    /// Assigning a value restyles the cell at once: 0 hides it, 1 to 6 set the tile and dice
    /// sprites, and 7 and 8 set the special sprites. Styling as 7 or 8 can also fire tutorial,
    /// Position or passive animations as side effects.
    /// </summary>
    public int Number
    {
        get { return number; }
        set
        {
            // Stored before styling because SetVisible and the animation methods read Number
            // rather than the incoming value.
            number = value;
            
            // Check if number is 0 and thus empty tile
            if (number == 0)
            {
                // Effects are turned off before emptying, so an emptied 7 does not keep its effect
                // object visible.
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }

                // SetEmpty also switches the animator to CullCompletely, which sets
                // GameManager.instance.mergeStart if coreMerged is set. Emptying a tile can
                // therefore start a pending core merge.
                SetEmpty();
            }
            else
            {
                // Filling the Image, Text and Particle Color of Tile, which depends on number value
                ApplyStyle(number);
                // Normally the tile becomes visible right away. When appearActive is set,
                // visibility is left to the appear animation and the flag is used up.
                if (!appearActive)
                {
                    SetVisible();
                }
                else
                {
                    appearActive = false;
                }         
            } 
        }
    }

    /// <summary>
    /// Caches components and children once. It depends on child 0 carrying the die-face Image,
    /// child 1 carrying an Animator and a Text for points, and a child named TileEffects, so
    /// reordering or renaming children breaks every tile.
    /// </summary>
    void Awake() {

        tileAnim = GetComponent<Animator>();
        tileImage = GetComponent<Image>();
        tileTransform = GetComponent<RectTransform>();
        childTile = transform.GetChild(1).gameObject;
        childAnim = childTile.GetComponent<Animator>();
        childText = childTile.GetComponent<Text>();
        childFirstImg = transform.GetChild(0).GetComponent<Image>();

        //Public veriable yönetiminde sıkıntı yaşadıkğı için garbage olarak bulundu.
        TileEffects = this.transform.FindChild("TileEffects").gameObject;
    } 

    /// <summary>
    /// Runs at most one of two animations per frame. The core merge branch runs while
    /// GameManager.instance.mergeStart and mergeSelected are both true, but moves only tiles whose
    /// Manhattan distance to the merge cell equals GameManager.instance.mergeDistance. Otherwise
    /// the joker branch runs while jokerMergeActive is set.
    /// </summary>
    void Update() {
        // core merge animation
        if (GameManager.instance.mergeStart && mergeSelected)
        {
                // Only the ring currently being animated moves. With merge cell (2,2) and
                // mergeDistance 2, tile (0,2) gives 2+0 = 2 and moves, while tile (1,2) gives 1
                // and waits until the ring-two counter reaches zero and mergeDistance drops to 1.
                // The neighbour being approached lies one ring closer, so that target stays still
                // during the slide.
                if ((Mathf.Abs(indRow - GameManager.instance.mergeRow) + Mathf.Abs(indCol - GameManager.instance.mergeColoumn)) == GameManager.instance.mergeDistance)
                {
                    // Same column, smaller row index: the tile slides to row + 1. Each direction
                    // branch below repeats this pattern with its own neighbour and crop side.
                    if (indRow < GameManager.instance.mergeRow && indCol == GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            // With a vertical Filled image and origin Top, a falling fillAmount
                            // removes the bottom of the image first.
                            tileImage.type = Image.Type.Filled;
                            tileImage.fillMethod = Image.FillMethod.Vertical;
                            tileImage.fillOrigin = (int)Image.OriginVertical.Top;
                            // The last sibling is drawn on top within the parent, so the sliding
                            // tile is not hidden behind the cells it passes over.
                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount)
                        {
                            tParam += Time.deltaTime *speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);

                        }
                        // The target is the neighbour's current anchoredPosition. MoveTowards
                        // returns the target exactly on its final step, and the equality test
                        // below depends on that.
                        tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        // The tile has arrived at an intermediate cell. That neighbour is not the
                        // merge cell, so finishing here may advance the ring instead of triggering
                        // the merge animation.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition)
                        {
                            // The tile is emptied first, which hides its images through SetEmpty,
                            // so the jump back to basePosition on the next line is not seen.
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            // The last tile of a ring to arrive drives its counter to zero and
                            // lowers GameManager.instance.mergeDistance by one, which lets the
                            // next inner ring pass the distance check on later frames. For
                            // example, with two tiles at distance 2 and mergeDistanceTwo at 2, the
                            // first arrival leaves 1, the second leaves 0, and mergeDistance goes
                            // from 2 to 1.
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour) {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0) {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            // Per-step state is cleared so the tile is idle and shows a full image
                            // when it next receives a value. The Image type stays Filled, but with
                            // fillAmount 1 the whole sprite shows.
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if(GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;

                            // The same counters are used as in the intermediate case. When the
                            // ring empties here, the merge cell plays its merged animation instead
                            // of mergeDistance being lowered, which ends the slide phase.
                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    // The merge cell is looked up by GameManager.instance.mergeRow
                                    // and mergeColoumn, not by this tile's own indices.
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour) {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            // Same reset as in the intermediate case, so the tile is ready for its
                            // next value and next selection.
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                    else if (indRow > GameManager.instance.mergeRow && indCol == GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            tileImage.type = Image.Type.Filled;
                            tileImage.fillMethod = Image.FillMethod.Vertical;
                            // With origin Bottom, the lower part is kept and the top is removed
                            // first as fillAmount drops.
                            tileImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime *speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);
                        }

                        // The target is the cell one row lower in index, which is the next ring
                        // inward.
                        tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        // This branch arrives at a non-merge neighbour, so the ring counter and
                        // mergeDistance are updated rather than the merge animation.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                    else if (indRow == GameManager.instance.mergeRow && indCol > GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            tileImage.type = Image.Type.Filled;
                            tileImage.fillMethod = Image.FillMethod.Horizontal;
                            // With origin Right, the right part is kept and the left part is
                            // removed first.
                            tileImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime *speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);
                        }

                        // The target is the cell one column lower in index.
                        tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        // Reaching a neighbour that is not the merge cell finishes the step and
                        // may advance the ring.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                    else if (indRow == GameManager.instance.mergeRow && indCol < GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            tileImage.type = Image.Type.Filled;
                            tileImage.fillMethod = Image.FillMethod.Horizontal;
                            // With origin Left, the left part is kept and the right part is
                            // removed first.
                            tileImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime *speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);
                        }

                        // The target is the cell one column higher in index.
                        tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol + 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow, indCol + 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow, indCol + 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour) {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                    else if (indRow > GameManager.instance.mergeRow && indCol < GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            // The crop axis follows the step axis: a horizontal step uses
                            // horizontal fill and a vertical step uses vertical fill.
                            if (GameManager.instance.downUpMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Horizontal;
                                tileImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                            else if (GameManager.instance.leftRightMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Vertical;
                                tileImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }

                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime * speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);

                        }
                        // The movement axis is chosen every frame from the same flags that chose
                        // the crop.
                        if (GameManager.instance.downUpMove) {
                            // With downUpMove, the tile steps sideways to column + 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol + 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }
                        else if (GameManager.instance.leftRightMove) {
                            // With leftRightMove, the tile steps to row - 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }

                        // The arrival checks include the move flag, so only the neighbour actually
                        // being approached counts. The downUpMove check comes first.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow , indCol + 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow , indCol + 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.downUpMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }

                        else if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.leftRightMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            // GetComponent<Image>() returns the same Image that Awake cached as
                            // tileImage.
                            GetComponent<Image>().fillAmount = 1f;
                            tParam = 0;

                        }
                    }
                    else if (indRow > GameManager.instance.mergeRow && indCol > GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            if (GameManager.instance.downUpMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Horizontal;
                                tileImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else if (GameManager.instance.leftRightMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Vertical;
                                tileImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }

                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime * speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);
                        }

                        if (GameManager.instance.downUpMove) {
                            // With downUpMove, the tile steps to column - 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }
                        else if (GameManager.instance.leftRightMove) {
                            // With leftRightMove, the tile steps to row - 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }

                        // Arrival at the column - 1 neighbour, valid only under downUpMove.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow , indCol - 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow , indCol - 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.downUpMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }

                        else if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow - 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.leftRightMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                    else if (indRow < GameManager.instance.mergeRow && indCol > GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            if (GameManager.instance.downUpMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Horizontal;
                                tileImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else if (GameManager.instance.leftRightMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Vertical;
                                tileImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }

                            transform.SetAsLastSibling();
                            cropping = true;
                        }
                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime * speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);
                        }

                        if (GameManager.instance.downUpMove) {
                            // With downUpMove, the tile steps to column - 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }
                        else if (GameManager.instance.leftRightMove) {
                            // With leftRightMove, the tile steps to row + 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }

                        // Arrival at the column - 1 neighbour, valid only under downUpMove.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow, indCol - 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow , indCol - 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.downUpMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.leftRightMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;


                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            GetComponent<Image>().fillAmount = 1f;
                            tParam = 0;

                        }
                    }
                    else if (indRow < GameManager.instance.mergeRow && indCol < GameManager.instance.mergeColoumn)
                    {
                        // Crop image according to merging direction
                        if (!cropping) {
                            if (GameManager.instance.downUpMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Horizontal;
                                tileImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                            else if (GameManager.instance.leftRightMove) {
                                tileImage.type = Image.Type.Filled;
                                tileImage.fillMethod = Image.FillMethod.Vertical;
                                tileImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }

                            transform.SetAsLastSibling();
                            cropping = true;
                        }

                        // Stop cropping when fill amount reaches to specific number
                        if (tParam < 5f && tileImage.fillAmount != cropAmount) {
                            tParam += Time.deltaTime * speed;
                            tileImage.fillAmount = Mathf.Lerp(1f, cropAmount, tParam);

                        }

                        if (GameManager.instance.downUpMove) {
                            // With downUpMove, the tile steps to column + 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow, indCol + 1].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }
                        else if (GameManager.instance.leftRightMove) {
                            // With leftRightMove, the tile steps to row + 1.
                            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
                        }

                        // Arrival at the column + 1 neighbour, valid only under downUpMove.
                        if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow , indCol + 1].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow , indCol + 1].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.downUpMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            tileImage.fillAmount = 1f;
                            tParam = 0;
                        }
                        else if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition && GameManager.instance.AllTiles[indRow + 1, indCol].tileTransform.anchoredPosition != GameManager.instance.mergePosition && GameManager.instance.leftRightMove)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;
                            if (distanceOne)
                            {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceTwo)
                            {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceThree)
                            {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceFive)
                            {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            else if (distanceSix)
                            {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0)
                                {
                                    GameManager.instance.mergeDistance--;
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            GetComponent<Image>().fillAmount = 1f;
                            tParam = 0;



                        }
                        else if (GameManager.instance.mergePosition == tileTransform.anchoredPosition)
                        {
                            Number = 0;
                            tileTransform.anchoredPosition = basePosition;


                            if (distanceOne) {

                                GameManager.instance.mergeDistanceOne--;
                                if (GameManager.instance.mergeDistanceOne == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceTwo) {
                                GameManager.instance.mergeDistanceTwo--;
                                if (GameManager.instance.mergeDistanceTwo == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceThree) {
                                GameManager.instance.mergeDistanceThree--;
                                if (GameManager.instance.mergeDistanceThree == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFour)
                            {
                                GameManager.instance.mergeDistanceFour--;
                                if (GameManager.instance.mergeDistanceFour == 0)
                                {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceFive) {
                                GameManager.instance.mergeDistanceFive--;
                                if (GameManager.instance.mergeDistanceFive == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            else if (distanceSix) {
                                GameManager.instance.mergeDistanceSix--;
                                if (GameManager.instance.mergeDistanceSix == 0) {
                                    GameManager.instance.AllTiles[GameManager.instance.mergeRow, GameManager.instance.mergeColoumn].PlayMergedAnimation();
                                }
                            }
                            mergeSelected = false;
                            cropping = false;
                            GetComponent<Image>().fillAmount = 1f;
                            tParam = 0;
                        }
                    }
                }
        }
        // core merge animation


        // joker merge animation
        else if (jokerMergeActive)
        {
            tileTransform.anchoredPosition = Vector2.MoveTowards(tileTransform.anchoredPosition, GameManager.instance.AllTiles[jokerRow, jokerCol].tileTransform.anchoredPosition, Time.deltaTime * mergeSpeed);
            // On arrival the tile empties itself, drops its joker flags so Update stops moving it,
            // and jumps back to baseMergePosition. The cell it moved onto is not changed here.
            if (tileTransform.anchoredPosition == GameManager.instance.AllTiles[jokerRow, jokerCol].tileTransform.anchoredPosition)
            {
                // The tile is emptied before the jump back, so its images are already hidden when
                // it returns.
                Number = 0;
                jokerTile = false;
                jokerMergeActive = false;
                tileTransform.anchoredPosition = baseMergePosition;
            }
        }
        // joker merge animation
    }

    /// <summary>
    /// Sets only the tile background sprite from TileStyleHolder.instance.TileStyles. ApplyStyle
    /// passes indices 0 to 13, so the holder needs at least 14 entries.
    /// </summary>
    void ApplyStyleFromHolder(int index)
    {
        tileImage.sprite = TileStyleHolder.instance.TileStyles[index].tileSprite;
    }

    /// <summary>
    /// Sets the die-face sprite on child 0 from DiceStyles. ApplyStyle passes indices 0 to 5 only.
    /// </summary>
    void ApplyDiceStyleFromHolder(int index) {
        childFirstImg.sprite = TileStyleHolder.instance.DiceStyles[index].diceSprite;
    }

    /// <summary>
    /// Maps a value to sprites. Values 1 to 6 use TileStyles and DiceStyles index value - 1, value
    /// 7 takes a TileStyles index from jokerCount, and value 8 uses index 7 or the passive
    /// animation. Values outside 1 to 8 only log an error. For example, value 4 sets both sprites
    /// at index 3.
    /// </summary>
    void ApplyStyle(int num)
    {
        switch (num)
        {
            case 1:
                
                // Effects are hidden for plain dice, so a cell that was 7 loses its effect object
                // when restyled.
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(0);
                ApplyDiceStyleFromHolder(0);
                break;
            case 2:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(1);
                ApplyDiceStyleFromHolder(1);
                break;
            case 3:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(2);
                ApplyDiceStyleFromHolder(2);
                break;
            case 4:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(3);
                ApplyDiceStyleFromHolder(3);
                break;
            case 5:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(4);
                ApplyDiceStyleFromHolder(4);
                break;
            case 6:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }
                ApplyStyleFromHolder(5);
                ApplyDiceStyleFromHolder(5);
                break;
            // Value 7 shows the effect object and chooses its sprite from jokerCount. Count 7
            // gives index 6, and counts 6 down to 1 give 8 up to 13, so index = 14 - jokerCount
            // for counts 1 to 6; index 7 is left for value 8.
            case 7:
                if (!TileEffects.activeSelf)
                {
                    TileEffects.SetActive(true);
                }


                switch (jokerCount)
                {
                    case 7:
                        // The Position trigger on UIManager.instance.Joker fires only outside an
                        // active drag and only when positionPassive is not suppressing it.
                        if (!GameManager.instance.draggingActive && positionPassive == false)
                        {
                            UIManager.instance.Joker.GetComponent<Animator>().SetTrigger("Position");
                        }
                            

                        // positionPassive suppresses just one styling; it is cleared whether or
                        // not the trigger fired.
                        if (positionPassive == true)
                        {
                            positionPassive = false;
                        }

                        // PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial shows on
                        // first play until that key holds a non-zero value. The marker is placed
                        // at the tile's anchored position offset by (12, 65).
                        if (PlayerPrefs.GetInt("PassiveTutorial") == 0)
                        {
                            UIManager.instance.passiveMark.anchoredPosition = tileTransform.anchoredPosition + new Vector2(12, 65);
                            UIManager.instance.PassiveTutorialActive();
                        }
                        // The sprite is set after the Position and tutorial side effects, which do
                        // not depend on it.
                        ApplyStyleFromHolder(6);
                        break;
                    case 6:
                        ApplyStyleFromHolder(8);
                        break;
                    case 5:
                        ApplyStyleFromHolder(9);
                        break;
                    case 4:
                        ApplyStyleFromHolder(10);
                        break;
                    case 3:
                        ApplyStyleFromHolder(11);
                        break;
                    case 2:
                        ApplyStyleFromHolder(12);
                        break;
                    case 1:
                        ApplyStyleFromHolder(13);
                        break;
                    // Count 0 leaves the previous sprite in place and only sets firstPassive for
                    // the next styling as 8.
                    case 0:
                        firstPassive = true;
                        break;
                }
                break;
            // Value 8 hides effects. The first styling after a countdown to 0 plays
            // PassiveAnimation instead of setting sprite index 7, and later stylings set the
            // sprite directly.
            case 8:
                if (TileEffects.activeSelf)
                {
                    TileEffects.SetActive(false);
                }

                if (firstPassive)
                {

                    PassiveAnimation();
                    firstPassive = false;
                }
                else {
                    ApplyStyleFromHolder(7);
                }


                break;
            // Any value outside 1 to 8 ends up here, and the sprites stay as they were.
            default:
                Debug.LogError("CheckTheNumbers");
                break;

        }
    }

    /// <summary>
    /// Lets the Animator stop when its renderers are not visible; it is called when an animation or
    /// merge step ends. If coreMerged is set, it is cleared first and then
    /// GameManager.instance.mergeStart is set, so the core merge starts once for each time the flag
    /// is set.
    /// </summary>
    public void CullingModeCompletely() {

        tileAnim.cullingMode = AnimatorCullingMode.CullCompletely;

        if (coreMerged) {
            coreMerged = false;
            GameManager.instance.mergeStart = true;
        }
    }

    /// <summary>
    /// Keeps the Animator running regardless of visibility. Every trigger method calls this first,
    /// so the triggered clip is evaluated even while the tile is transparent.
    /// </summary>
    public void CullingModeAnimate()
    {
        tileAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    /// <summary>
    /// The trigger suffix always equals the TileStyles index from ApplyStyle plus one. Values 1 to
    /// 6 give Appear1 to Appear6 and value 8 gives Appear8. Value 7 gives Appear7 at jokerCount 7
    /// and Appear9 to Appear14 for counts 6 to 1. Value 7 with count 0, and value 0, set no
    /// trigger. For example, value 7 with jokerCount 4 uses sprite 10 and Appear11.
    /// </summary>
    public void PlayAppearAnimation()
    {
        CullingModeAnimate();
        if (Number==1)
            tileAnim.SetTrigger("Appear1");
        else if (Number == 2)
            tileAnim.SetTrigger("Appear2");
        else if (Number == 3)
            tileAnim.SetTrigger("Appear3");
        else if (Number == 4)
            tileAnim.SetTrigger("Appear4");
        else if (Number == 5)
            tileAnim.SetTrigger("Appear5");
        else if (Number == 6)
            tileAnim.SetTrigger("Appear6");
        else if (Number == 7)
        {
            if (jokerCount == 7)
            {
                tileAnim.SetTrigger("Appear7");
            }
            else if (jokerCount == 6)
            {
                tileAnim.SetTrigger("Appear9");

            }
            else if (jokerCount == 5)
            {
                tileAnim.SetTrigger("Appear10");

            }
            else if (jokerCount == 4)
            {
                tileAnim.SetTrigger("Appear11");

            }
            else if (jokerCount == 3)
            {
                tileAnim.SetTrigger("Appear12");

            }
            else if (jokerCount == 2)
            {
                tileAnim.SetTrigger("Appear13");

            }
            else if (jokerCount == 1)
            {
                tileAnim.SetTrigger("Appear14");

            }
        }

        else if (Number == 8)
        {
            tileAnim.SetTrigger("Appear8");

        }
    }
    /// <summary>
    /// Values 7 and 8 return before the culling change, so their Animator is left as it was. Values
    /// 1 to 6 fire CoreBirlesim followed by the value, and 0 only switches the culling mode.
    /// </summary>
    public void PlayCoreMergedAnimation()
    {
        if (Number == 7 || Number == 8) {
            return;
        }
        CullingModeAnimate();
        if (Number == 1)
            tileAnim.SetTrigger("CoreBirlesim1");
        else if (Number == 2)
            tileAnim.SetTrigger("CoreBirlesim2");
        else if (Number == 3)
            tileAnim.SetTrigger("CoreBirlesim3");
        else if (Number == 4)
            tileAnim.SetTrigger("CoreBirlesim4");
        else if (Number == 5)
            tileAnim.SetTrigger("CoreBirlesim5");
        else if (Number == 6)
            tileAnim.SetTrigger("CoreBirlesim6");

    }

    /// <summary>
    /// Called on the merge cell when the final ring arrives. It fires the CoreOlusum trigger
    /// numbered one higher than the current value, from CoreOlusum2 for 1 up to CoreOlusum8 for 7.
    /// Value 8 returns without any change.
    /// </summary>
    public void PlayMergedAnimation()
    {
        if (Number == 8)
        {
            return;
        }
        CullingModeAnimate();
        if (Number == 1)
            tileAnim.SetTrigger("CoreOlusum2");
        else if (Number == 2)
            tileAnim.SetTrigger("CoreOlusum3");
        else if (Number == 3)
            tileAnim.SetTrigger("CoreOlusum4");
        else if (Number == 4)
            tileAnim.SetTrigger("CoreOlusum5");
        else if (Number == 5)
            tileAnim.SetTrigger("CoreOlusum6");
        else if (Number == 6)
        {
            tileAnim.SetTrigger("CoreOlusum7");
            // The extra sound plays only in the 6 case, after the trigger is set.
            SoundManager.instance.PlaySingle(6);

        }
        else if (Number == 7) {
            tileAnim.SetTrigger("CoreOlusum8");
        }


    }

    /// <summary>
    /// The trigger depends on jokerCount: 7 and 6 both give Merge8Olusum1, and counts 5 down to 0
    /// give Merge8Olusum2 to Merge8Olusum7, so the suffix is 7 - jokerCount below 7. For example,
    /// jokerCount 2 fires Merge8Olusum5. Counts outside 0 to 7 fire nothing.
    /// </summary>
    public void PlayJokerMergedAnimation()
    {
        CullingModeAnimate();
        if (jokerCount == 7)
        {
            tileAnim.SetTrigger("Merge8Olusum1");
        }
        else if (jokerCount == 6)
        {
            tileAnim.SetTrigger("Merge8Olusum1");
        }
        else if (jokerCount == 5)
        {
            tileAnim.SetTrigger("Merge8Olusum2");
        }
        else if (jokerCount == 4)
        {
            tileAnim.SetTrigger("Merge8Olusum3");
        }
        else if (jokerCount == 3)
        {
            tileAnim.SetTrigger("Merge8Olusum4");
        }
        else if (jokerCount == 2)
        {
            tileAnim.SetTrigger("Merge8Olusum5");
        }
        else if (jokerCount == 1)
        {
            tileAnim.SetTrigger("Merge8Olusum6");
        }
        else if (jokerCount == 0)
        {
            tileAnim.SetTrigger("Merge8Olusum7");
        }
    }

    /// <summary>
    /// Makes the tile opaque through the colour alpha rather than by enabling objects. The die face
    /// is shown only for values below 7, because 7 and 8 are drawn by the tile sprite alone.
    /// </summary>
    public void SetVisible()
    {
        tileImage.color = new Color32(255,255,255,255);
        if (Number < 7)
        {
            childFirstImg.color = new Color32(255, 255, 255, 255);
        }
        else {
            childFirstImg.color = new Color32(255, 255, 255, 0);
        }
    }

    /// <summary>
    /// Fires a trigger named after the given value followed by ToFuse, for 0 to 6 and 8. Value 7
    /// and any other value fire nothing, though culling is still switched to AlwaysAnimate.
    /// </summary>
    public void ChangedFuse(int fuseNumber)
    {
        CullingModeAnimate();
        switch (fuseNumber)
        {
            case 0:
                tileAnim.SetTrigger("0ToFuse");
                break;

            case 1:
                tileAnim.SetTrigger("1ToFuse");
                break;

            case 2:
                tileAnim.SetTrigger("2ToFuse");
                break;

            case 3:
                tileAnim.SetTrigger("3ToFuse");
                break;

            case 4:
                tileAnim.SetTrigger("4ToFuse");
                break;

            case 5:
                tileAnim.SetTrigger("5ToFuse");
                break;

            case 6:
                tileAnim.SetTrigger("6ToFuse");
                break;
            case 8:
                tileAnim.SetTrigger("8ToFuse");
                break;

        }
    }

    /// <summary>
    /// Hides the cell by setting both images' alpha to 0 while keeping their sprites. It calls
    /// CullingModeCompletely first, which may start a pending core merge.
    /// </summary>
    public void SetEmpty()
    {
        CullingModeCompletely();
        tileImage.color = new Color32(255, 255, 255, 0);
        childFirstImg.color = new Color32(255, 255, 255, 0);   
    }

    /// <summary>
    /// The tile receives the pointer events itself, so the drag start is passed on to the parent
    /// ScrollRect to keep scrolling working, and the tutorial hand is hidden. Only base tiles do
    /// this, and only while GameManager.instance.draggingActive is set.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (GameManager.instance.draggingActive) {
            if (baseTile) { 
                {
                    // SendMessage calls OnBeginDrag on every MonoBehaviour on the ScrollRect's
                    // GameObject.
                    GetComponentInParent<ScrollRect>().SendMessage("OnBeginDrag", eventData);
                    GameManager.instance.tutorialHand.SetActive(false);
                }
            }
            
        }
    }
    
    /// <summary>
    /// Starts a swipe on pointer-down. With fewer than two touches, it records the world-space
    /// start point, sets isDragging, enables the ScrollRect through GameManager and forwards the
    /// event. With two or more touches it does none of this.
    /// </summary>
    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (GameManager.instance.draggingActive && Input.touchCount < 2) {
            if (baseTile) {
                // The screen point is converted with Camera.main and stored as a Vector2, dropping
                // z, so the 0.3 threshold in OnDrag is measured in world units.
                startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                isDragging = true;
                GameManager.instance.ScrollRectActive(true);
                GetComponentInParent<ScrollRect>().SendMessage("OnInitializePotentialDrag", eventData);
            }


        }
         
    }

    /// <summary>
    /// Picks a direction from the larger axis of the swipe once the offset reaches 0.3 world units.
    /// From start (0,0), a pointer at (0.35, -0.1) gives Right, (0.1, -0.5) gives Down, and (0.2,
    /// 0.1) gives nothing yet. After a move isDragging is false, so the rest of the gesture issues
    /// no further moves.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (GameManager.instance.draggingActive)
            {
                if (baseTile)
                {
                    if (isDragging)
                    {
                        endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                        float distanceX = endPosition.x - startPosition.x;
                        float distanceY = endPosition.y - startPosition.y;

                        // When both magnitudes are equal, the swipe is treated as horizontal.
                        if (Mathf.Abs(distanceX) >= Mathf.Abs(distanceY))
                        {
                            if (distanceX <= -0.3f)
                            {
                                GameManager.instance.Move(MoveDirection.Left, indRow, indCol);
                                isDragging = false;
                            }
                            else if (distanceX >= 0.3f)
                            {
                                GameManager.instance.Move(MoveDirection.Right, indRow, indCol);
                                isDragging = false;
                            }
                        }
                        else
                        {
                            // A negative world y offset means the pointer moved down, which maps
                            // to MoveDirection.Down.
                            if (distanceY <= -0.3f)
                            {
                                GameManager.instance.Move(MoveDirection.Down, indRow, indCol);
                                isDragging = false;
                            }
                            else if (distanceY >= 0.3f)
                            {
                                GameManager.instance.Move(MoveDirection.Up, indRow, indCol);
                                isDragging = false;
                            }
                        }

                    }

                    // Forwarded on every drag event for base tiles, whether or not a move has been
                    // issued or the threshold reached.
                    GetComponentInParent<ScrollRect>().SendMessage("OnDrag", eventData);
                    GameManager.instance.Drag();
                }
            
            
        }
    }

    /// <summary>
    /// Ends the gesture for base tiles by notifying GameManager and disabling the ScrollRect.
    /// isDragging is not cleared here; only a move clears it, and the next pointer-down sets it
    /// again.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (GameManager.instance.draggingActive) {
            if (baseTile) { 
                GameManager.instance.PointerUp();
                GameManager.instance.ScrollRectActive(false);




            }
        }
            
    }

    /// <summary>
    /// This is a coroutine, so it runs only when started with StartCoroutine. It waits 0.8 s of
    /// scaled time, then fires the joker merge trigger for the jokerCount at that moment.
    /// </summary>
    public IEnumerator MergeJokers()
    {
        yield return new WaitForSeconds(0.8f);
        PlayJokerMergedAnimation();
    }

    /// <summary>
    /// Clears a tile after a joker merge: it empties the tile, restores jokerCount to 7 for the
    /// next value 7 there, and decrements the shared GameManager.instance.mergeJokerCount. The tile
    /// that brings that count to 0 calls UpdateEmptyTiles and then JokerGenerateLoopSearching, in
    /// that order.
    /// </summary>
    public void ResetNumber()
    {
        CullingModeCompletely();
        // Number = 0 calls SetEmpty, which calls CullingModeCompletely again. If coreMerged is
        // set, the first of these calls uses it up.
        Number = 0;
        jokerCount = 7 ;
        GameManager.instance.mergeJokerCount--;
        if(GameManager.instance.mergeJokerCount == 0)
        {
            GameManager.instance.UpdateEmptyTiles();
            GameManager.instance.JokerGenerateLoopSearching();
        }

    }

    /// <summary>
    /// For values 1 to 6, plays the core merged animation immediately. After 0.4 s it sets
    /// jokerMergeActive, so Update begins sliding the tile toward jokerRow, jokerCol. Values 7 and
    /// 8 only wait.
    /// </summary>
    public IEnumerator JokerTranslateActive()
    {
        if(Number != 8 && Number != 7)
        {
            PlayCoreMergedAnimation();
        }
        yield return new WaitForSeconds(0.4f);
        jokerMergeActive = true;
    }

    /// <summary>
    /// Works like JokerTranslateActive but later: 0.4 s before the animation and 0.8 s more before
    /// the slide, 1.2 s in total, the same wait RandomMergeJokers uses before its trigger.
    /// </summary>
    public IEnumerator RandomJokerTranslateActive()
    {
        yield return new WaitForSeconds(0.4f);
        if (Number != 8 && Number != 7)
        {
            PlayCoreMergedAnimation();
        }
        yield return new WaitForSeconds(0.8f);
        jokerMergeActive = true;
    }

    /// <summary>
    /// Waits 1.2 s, then fires the joker merge trigger chosen from jokerCount at that moment.
    /// </summary>
    public IEnumerator RandomMergeJokers()
    {
        yield return new WaitForSeconds(1.2f);
        PlayJokerMergedAnimation();
    }

    /// <summary>
    /// Shows a points pop-up only for multiples of 5 from 5 to 45, writing a plus sign and the
    /// value into childText; any other amount does nothing. The child is activated before the
    /// trigger because an Animator on an inactive object does not run.
    /// </summary>
    public void ExtraPoints(int _extrapoints)
    {
        switch (_extrapoints)
        {
            case 5:
                childTile.SetActive(true);
                childText.text = "+5";
                childAnim.SetTrigger("points");

                break;
            case 10:
                childTile.SetActive(true);
                childText.text = "+10";
                childAnim.SetTrigger("points");

                break;
            case 15:
                childTile.SetActive(true);
                childText.text = "+15";
                childAnim.SetTrigger("points");

                break;
            case 20:
                childTile.SetActive(true);
                childText.text = "+20";
                childAnim.SetTrigger("points");

                break;
            case 25:
                childTile.SetActive(true);
                childText.text = "+25";
                childAnim.SetTrigger("points");

                break;
            case 30:
                childTile.SetActive(true);
                childText.text = "+30";
                childAnim.SetTrigger("points");

                break;
            case 35:
                childTile.SetActive(true);
                childText.text = "+35";
                childAnim.SetTrigger("points");

                break;
            case 40:
                childTile.SetActive(true);
                childText.text = "+40";
                childAnim.SetTrigger("points");

                break;
            case 45:
                childTile.SetActive(true);
                childText.text = "+45";
                childAnim.SetTrigger("points");

                break;


        }
    }

    /// <summary>
    /// Ends a merge animation by allowing the Animator to stop when hidden, then asks
    /// GameManager.instance for the next search based on its move flags. downUpMove is checked
    /// before leftRightMove, and RandomGenerateLoopSearching is used when neither is set. For
    /// example, with downUpMove set, HorizontalLoopSearching runs.
    /// </summary>
    public void MergedFinished()
    {
        CullingModeCompletely();
        if (GameManager.instance.downUpMove) {
            GameManager.instance.HorizontalLoopSearching();
        }
        else if(GameManager.instance.leftRightMove){
            GameManager.instance.VerticalLoopSearching();
        }
        else {
            GameManager.instance.RandomGenerateLoopSearching();
        }     
    }

    /// <summary>
    /// Plays SoundManager.instance clip index 3 and changes no tile state.
    /// </summary>
    public void MergedSound()
    {
        SoundManager.instance.PlaySingle(3);
    }

    /// <summary>
    /// Allows the Animator to stop when hidden, then calls GameManager.instance.Transitions.
    /// </summary>
    public void TurnActive()
    {
        CullingModeCompletely();
        GameManager.instance.Transitions();
    }

    /// <summary>
    /// Plays sound 11 and the PassiveActive trigger. ApplyStyle calls this instead of setting
    /// sprite 7 the first time a tile is styled as 8 after its countdown reached 0.
    /// </summary>
    public void PassiveAnimation()
    {
        CullingModeAnimate();
        SoundManager.instance.PlaySingle(11);
        tileAnim.SetTrigger("PassiveActive");
    }

    /// <summary>
    /// Uses TileStyleHolder.instance.explosionFusion as a pool. The first inactive particle object
    /// is moved to this tile's anchored position and activated, and the loop stops, so one effect
    /// plays per call. If every pooled object is active, nothing plays.
    /// </summary>
    public void ParticulActive()
    {
        foreach (GameObject particul in TileStyleHolder.instance.explosionFusion)
        {
            if (!particul.activeSelf)
            {
                particul.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
                // playOnAwake is set before SetActive, so enabling the object starts its particle
                // system.
                particul.GetComponent<ParticleSystem>().playOnAwake = true;
                particul.SetActive(true);            
                break;
            }
        }
    }
}
