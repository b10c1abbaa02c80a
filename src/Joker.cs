/*
 * Lets the player drag the joker button over the board during play and drop it on a tile. While
 * dragging it follows the pointer, highlights a spawn point in range and drops the selection near
 * the panel edges. On release it places the joker on the tile at the selected spot, opens the
 * purchase screen when gold or the tile doesn't allow it, or snaps back. Each placement is counted
 * in PlayerPrefs and drives the five joker achievement milestones through GameServiceController.
 * All three handlers act only on the game screen, while dragging is allowed and once the
 * FusierTutorial preference is non-zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.AI;

public class Joker : MonoBehaviour, IBeginDragHandler, IDragHandler, IPointerUpHandler
{
    /// <summary>
    /// Pick radius in anchored units for choosing a spawn point; set at drag start and held at the
    /// same value while dragging.
    /// </summary>
    private float minDistance;
    public GameObject jokerField;
    /// <summary>
    /// The spawn point currently selected for the drop; null when nothing is selected.
    /// </summary>
    public GameObject changeObject;
    /// <summary>
    /// Highlight placed on the selected spawn point.
    /// </summary>
    public GameObject jokerSlide;
    /// <summary>
    /// Cached joker-use count; only the AddedJokerCount setter updates it, from the stored value.
    /// </summary>
    public int addedJokerCount;
    /// <summary>
    /// Filled once in Awake from Spawn-tagged objects; spawns created later are not considered.
    /// </summary>
    private List<GameObject> SpawnObjects = new List<GameObject>();
    /// <summary>
    /// Tolerance in anchored units, per axis, when matching a tile's position to the selected spawn
    /// point.
    /// </summary>
    private float threshold = 2f;
    private void Awake()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Spawn"))
            SpawnObjects.Add(obj);

        jokerField.SetActive(false);
        // Creates the stored counter so the setter starts from zero on first run.
        if (!PlayerPrefs.HasKey("AddedJokerCount"))
        {
            PlayerPrefs.SetInt("AddedJokerCount", 0);
        }
    }
    public int AddedJokerCount
    {
        get
        {
            return addedJokerCount;
        }
        // Adds value to the stored count (not to the cached field), checks milestones against the
        // new total, then saves it. Example: stored 9 plus 1 gives 10, which is even and below 11,
        // a multiple of 5 below 26 and of 10 below 51, so joker_2, joker_5 and joker_10 each get
        // one increment.
        set
        {
            addedJokerCount = PlayerPrefs.GetInt("AddedJokerCount");
            addedJokerCount += value;
            // Milestone windows: joker_2 at 2, 4 … 10, joker_5 at 5 … 25, joker_10 at 10 … 50,
            // joker_20 at 20 … 100 (five increments each) and joker_25 at 25 … 250 (ten
            // increments); a slot already true skips that call.
            if (addedJokerCount % 2 == 0 && addedJokerCount < 11)
                if (!GameServiceController.instance.achCompleted[41])
                    GameServiceController.instance.UnlockAchievement(GPGSIds.achievement_joker_2, 41, 50);
            if (addedJokerCount % 5 == 0 && addedJokerCount < 26)
                if (!GameServiceController.instance.achCompleted[42])
                    GameServiceController.instance.UnlockAchievement(GPGSIds.achievement_joker_5, 42, 50);
            if (addedJokerCount % 10 == 0 && addedJokerCount < 51)
                if (!GameServiceController.instance.achCompleted[43])
                    GameServiceController.instance.UnlockAchievement(GPGSIds.achievement_joker_10, 43, 75);
            if (addedJokerCount % 20 == 0 && addedJokerCount < 101)
                if (!GameServiceController.instance.achCompleted[44])
                    GameServiceController.instance.UnlockAchievement(GPGSIds.achievement_joker_20, 44, 100);
            if (addedJokerCount % 25 == 0 && addedJokerCount < 251)
                if (!GameServiceController.instance.achCompleted[45])
                    GameServiceController.instance.UnlockAchievement(GPGSIds.achievement_joker_25, 45, 125);
            PlayerPrefs.SetInt("AddedJokerCount", addedJokerCount);
        }
    }
    /// <summary>
    /// Starts a drag: shows the joker field, sets the joker animator's culling to CullCompletely
    /// until release restores AlwaysAnimate, resets the pick radius and plays a sound.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (GameManager.instance.activeScreen == ScreenTypes.StartGame)
            if (GameManager.instance.draggingActive)
                if (PlayerPrefs.GetInt("FusierTutorial") != 0)
                {
                    jokerField.SetActive(true);
                    UIManager.instance.Joker.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullCompletely;
                    minDistance = 80.642876f;
                    SoundManager.instance.PlaySingle(13);
                }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (GameManager.instance.activeScreen == ScreenTypes.StartGame)
            if (GameManager.instance.draggingActive)
                if (PlayerPrefs.GetInt("FusierTutorial") != 0)
                {
                    // A depth of 10 makes ScreenToWorldPoint return a point 10 units in front of
                    // the camera.
                    Vector3 mouse = Input.mousePosition;
                    mouse.z = 10f;
                    // The joker only moves while the pointer maps inside x -2.2..2.2 and y
                    // -4.5..3.3 in world space; outside that box it stays where it was.
                    if (Camera.main.ScreenToWorldPoint(mouse).x < 2.2f)
                    {
                        if (Camera.main.ScreenToWorldPoint(mouse).x > -2.2f)
                        {
                            if (Camera.main.ScreenToWorldPoint(mouse).y < 3.3f)
                            {
                                if (Camera.main.ScreenToWorldPoint(mouse).y > -4.5f)
                                {
                                    // Raises the point 150 pixels above the pointer before
                                    // converting, so the joker sits above the finger.
                                    mouse = mouse + new Vector3(0, 150, 0);
                                    transform.position = Camera.main.ScreenToWorldPoint(mouse);
                                }
                            }
                        }
                    }


                    // Every spawn within the radius that differs from the current selection
                    // replaces it, so when several are in range the last one in list order wins.
                    foreach (var obj in SpawnObjects)
                    {
                        float dis = Vector2.Distance(GetComponent<RectTransform>().anchoredPosition, obj.GetComponent<RectTransform>().anchoredPosition);
                        if (dis <= minDistance)
                            if (changeObject != obj)
                            {
                                minDistance = dis;
                                minDistance = 80.642876f;
                                changeObject = obj;
                                jokerSlide.GetComponent<RectTransform>().anchoredPosition = changeObject.GetComponent<RectTransform>().anchoredPosition;
                                jokerSlide.SetActive(true);
                            }
                    }
                    // ekran dışına çıkarsa entegre ederken
                    if (GetComponent<RectTransform>().anchoredPosition.x > 726 || GetComponent<RectTransform>().anchoredPosition.x < 124 || GetComponent<RectTransform>().anchoredPosition.y < -726 || GetComponent<RectTransform>().anchoredPosition.y > -130)
                        if (changeObject != null)
                        {
                            // Once the joker leaves the anchored box x 124..726, y -726..-130, any
                            // selection is dropped and the highlight hidden.
                            jokerSlide.SetActive(false);
                            changeObject = null;
                        }
                }

    }
    /// <summary>
    /// Ends a drag with one of three outcomes: outside the box the joker returns to rest; with a
    /// selected spawn it looks for the tile at that spot; with no selection it returns and logs a
    /// "No" event.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameManager.instance.activeScreen == ScreenTypes.StartGame)
            if (GameManager.instance.draggingActive)
                if (PlayerPrefs.GetInt("FusierTutorial") != 0)
                {
                    jokerField.SetActive(false);
                    jokerSlide.SetActive(false);
                    if (GetComponent<RectTransform>().anchoredPosition.x > 726 || GetComponent<RectTransform>().anchoredPosition.x < 124 || GetComponent<RectTransform>().anchoredPosition.y < -726 || GetComponent<RectTransform>().anchoredPosition.y > -130)
                    {
                        // Resets to the rest position and restores the animator culling changed at
                        // drag start.
                        GetComponent<RectTransform>().anchoredPosition = new Vector2(668f, 0f);
                        UIManager.instance.Joker.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;// CullCompletely yapıldı ise eski haline getirildi
                    }
                    else if (changeObject != null)
                    {
                        Tile obj;
                        Tile[,] allObject = GameManager.instance.AllTiles;
                        int i, l = allObject.GetLength(0), j, k = allObject.GetLength(1);

                        // Scans the whole grid for the tile within threshold of the selected spawn
                        // on both axes; with threshold 2, a spawn at (300, -400) matches a tile
                        // anywhere in x 298..302 and y -402..-398.
                        for (i = 0; i < l; i++)
                            for (j = 0; j < k; j++)
                            {
                                obj = allObject[i, j];
                                if (obj.GetComponent<RectTransform>().anchoredPosition.x - threshold <= changeObject.GetComponent<RectTransform>().anchoredPosition.x)
                                    if (obj.GetComponent<RectTransform>().anchoredPosition.x + threshold >= changeObject.GetComponent<RectTransform>().anchoredPosition.x)
                                        if (obj.GetComponent<RectTransform>().anchoredPosition.y - threshold <= changeObject.GetComponent<RectTransform>().anchoredPosition.y)
                                            if (obj.GetComponent<RectTransform>().anchoredPosition.y + threshold >= changeObject.GetComponent<RectTransform>().anchoredPosition.y)
                                            {
                                                // Placement needs stored Gold of at least the
                                                // current price, a base tile, a tile whose number
                                                // isn't already 7 (the value a joker sets below) and
                                                // the game screen still active.
                                                if (PlayerPrefs.GetInt("Gold") >= GameManager.instance.NeedJokerGold && obj.baseTile && obj.Number != 7 && GameManager.instance.activeScreen == ScreenTypes.StartGame)
                                                {
                                                    GetComponent<RectTransform>().anchoredPosition = new Vector2(668f, 0f);
                                                    UIManager.instance.Joker.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
                                                    GetComponent<Animator>().SetTrigger("Appear");
                                                    // Further drags are ignored until draggingActive is
                                                    // set true again.
                                                    GameManager.instance.draggingActive = false;

                                                    // Counting stops once the last joker milestone slot
                                                    // is marked complete.
                                                    if (!GameServiceController.instance.achCompleted[45])
                                                        AddedJokerCount = 1;

                                                    GameManager.instance.RecordNumbers(true);
                                                    GoogleAnalyticsV3.instance.LogEvent("GamePlay", "Joker", "Yes", 0);
                                                    // The negated price is passed before the price
                                                    // doubles, so it is this use's price; for example a
                                                    // price of 100 passes -100 and the next joker needs
                                                    // 200.
                                                    GameManager.instance.Gold = -GameManager.instance.NeedJokerGold;
                                                    GameManager.instance.NeedJokerGold *= 2;

                                                    // ChangedFuse receives the tile's old number because
                                                    // it runs before Number is set to 7.
                                                    obj.positionPassive = true;
                                                    obj.ChangedFuse(obj.Number);
                                                    obj.Number = 7;

                                                    SoundManager.instance.PlaySingle(6);
                                                    // Merging then starts from the joker tile's grid row
                                                    // and column.
                                                    GameManager.instance.JokerMerge(obj.indRow, obj.indCol);
                                                }
                                                else
                                                {

                                                    // Not enough gold, a non-base tile or a tile already
                                                    // at 7: the joker returns, and the purchase screen
                                                    // opens only on the game screen for a tile not at 7.
                                                    GetComponent<RectTransform>().anchoredPosition = new Vector2(664f, 0f);
                                                    UIManager.instance.Joker.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
                                                    if (GameManager.instance.activeScreen == ScreenTypes.StartGame && obj.Number != 7)
                                                    {
                                                        GameManager.instance.PurchaseBlurActive();
                                                        GoogleAnalyticsV3.instance.LogEvent("GamePlay", "Joker", "Purchase", 0);
                                                    }
                                                }
                                            }
                            }
                    }
                    else
                    {
                        // Released inside the box with no spawn selected.
                        GetComponent<RectTransform>().anchoredPosition = new Vector2(664f, 0f);
                        UIManager.instance.Joker.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
                        GoogleAnalyticsV3.instance.LogEvent("GamePlay", "Joker", "No", 0);
                    }
                }
    }

}
