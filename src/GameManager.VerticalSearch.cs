/*
 * Finds groups of equal-numbered tiles joined to one board cell, then starts the joker, merge or
 * end-of-turn work that follows. VerticalSearching waits, gathers matching tiles into the shared
 * WillClearTiles list, and takes one of three paths. With no match, it re-searches a tile queued
 * in ReturnTiles or advances sorting. With a match, it starts a joker clear (origin number 7) or a
 * normal merge and queues the origin in ReturnTiles. VerticalLoopSearching then upgrades the merge
 * target, awards a size bonus and either re-searches a returned tile for a chain merge or advances
 * sorting. Both methods share sorting, sameNumber, ReturnTiles, SelectedTiles and WillClearTiles,
 * and the index arithmetic on WillClearTiles assumes it holds only entries from the current
 * search.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Screens the game can show. This part of GameManager compares activeScreen against StartGame and
/// TutorialLevelSecond to decide whether new tiles are generated when a turn ends.
/// </summary>
public enum ScreenTypes
{
    TutorialLevelFirst,
    LoadGame, ScoreScreen, StartGame, PauseScreen, GameOverScreen, Settings, PasswordScreen,
    ContinueScreen, ShareSocialScreen, ShareSocialGame, GooglePlayIsNotActive, CheatScreen, AchievementsScreen, Gift,TutorialStart,TutorialLevelSecond, MainMenu, GameOver
}

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// After waiting searchTime, collects the tiles matching the tile at (Row, Col) into
    /// WillClearTiles, then handles the no-match, joker or normal-merge case. Row and Col must lie
    /// in 0 to 6, the bounds every scan checks against.
    /// </summary>
    IEnumerator VerticalSearching(int Row, int Col)
    {
        yield return new WaitForSeconds(searchTime);
        // Numbers 0 and 8 never start a scan. WillClearTiles is then left as it is, so when it is
        // empty the call goes straight to the no-match handling below.
        if (AllTiles[Row, Col].Number != 0 && AllTiles[Row, Col].Number != 8)
        {
            // verticalCount counts tiles found above and below, and horizontalCount those left and
            // right. breakCount counts all tiles found in vertical branches off horizontal
            // matches, and breakHorizontalCount only the branch tiles of the current column. These
            // counters drive the removal indices below, so they must stay in step with what was
            // appended.
            int horizontalCount = 0, verticalCount = 0, breakCount = 0, breakHorizontalCount = 0;
            // Each direction flag stays true while its run is unbroken. Once it turns false, that
            // direction is not extended in later iterations.
            right = true;
            left = true;
            up = true;
            down = true;
            // i is the distance from the origin and t = i - 1, so each step compares a cell with
            // the one just before it, allowing at most 5 cells each way. Example: origin at row 3
            // holding 2, rows 2 and 1 also 2, row 0 holding 3. Then i = 1 adds row 2, i = 2 adds
            // row 1, and i = 3 fails and closes up.
            for (int i = 1, t = 0; i < 6; i++, t++)
            {
                if (Row - i >= 0)
                {
                    // A candidate must equal its neighbour toward the origin, be a base tile and
                    // have a non-zero number.
                    if (AllTiles[Row - t, Col].Number == AllTiles[Row - i, Col].Number && up == true && AllTiles[Row - i, Col].baseTile == true && AllTiles[Row - i, Col].Number != 0)
                    {
                        up = true;

                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row - i, Col]);

                    }
                    else
                    {
                        up = false;
                        // A vertical run is kept only if it reaches three cells with the origin.
                        // When both directions are closed and only one neighbour was found, that
                        // tile is removed from index 0. This relies on vertical entries being
                        // appended first to a list that was empty when the search began.
                        if (verticalCount < 2 && down == false && WillClearTiles.Contains(AllTiles[Row - 1, Col]))
                        {
                            WillClearTiles.RemoveAt(0);
                            verticalCount = 0;
                        }
                    }
                }
                // Downward half of the same step. Rows up to 6 are valid.
                if (Row + i < 7)
                {
                    if (AllTiles[Row + t, Col].Number == AllTiles[Row + i, Col].Number && down == true && AllTiles[Row + i, Col].baseTile == true && AllTiles[Row + i, Col].Number != 0)
                    {
                        down = true;
                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row + i, Col]);


                    }
                    else
                    {
                        down = false;
                        // Same removal as for the upward side, made by whichever side closes last.
                        if (verticalCount < 2 && up == false && WillClearTiles.Contains(AllTiles[Row + 1, Col]))
                        {
                            WillClearTiles.RemoveAt(0);
                            verticalCount = 0;
                        }
                    }
                }
            }
            // up and down are reused for the branch scans below. right and left keep their state
            // from the start of the search.
            int t1 = 0, k = 0;
            down = true;
            up = true;
            breakHorizontalCount = 0;
            // Horizontal scan with the same adjacent-pair rule, extending right and left in the
            // same step. Every tile added horizontally immediately gets its own vertical branch
            // scan, so a group can spread into an L, T or cross shape.
            for (int i = 1; i < 6; i++, t1++)
            {
                if (Col + i < 7)
                {
                    if (AllTiles[Row, Col + t1].Number == AllTiles[Row, Col + i].Number && right == true && AllTiles[Row, Col + i].Number != 0 && AllTiles[Row, Col + i].baseTile == true)
                    {
                        right = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col + i]);

                        // k plays the role of t in the branch. The branch compares consecutive
                        // cells in column Col + i, starting from the origin's row.
                        k = 0;
                        up = true;
                        down = true;
                        breakHorizontalCount = 0;
                        // Branch counts restart per horizontal tile, but breakCount keeps growing
                        // across all branches.
                        for (int j = 1; j < 6; j++, k++)
                        {
                            if (Row - j >= 0 && Col + i < 7)
                            {
                                if (AllTiles[Row - k, Col + i].Number == AllTiles[Row - j, Col + i].Number && up == true && AllTiles[Row - j, Col + i].baseTile == true && AllTiles[Row - j, Col + i].Number != 0)
                                {
                                    up = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - j, Col + i]);

                                }
                                else
                                {
                                    up = false;
                                    if (breakHorizontalCount < 2 && down == false && WillClearTiles.Contains(AllTiles[Row - 1, Col + i]))
                                    {
                                        // A branch of fewer than two tiles is dropped one entry at
                                        // a time. horizontalCount + verticalCount + breakCount - 1
                                        // is the index of the last entry appended. Example:
                                        // verticalCount 0, horizontalCount 1 and breakCount 1 give
                                        // index 1, the branch tile right after the horizontal one.
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }

                            // Downward half of the branch, mirroring the upward half above.
                            if (Row + j < 7 && Col + i < 7)
                            {
                                if (AllTiles[Row + k, Col + i].Number == AllTiles[Row + j, Col + i].Number && down == true && AllTiles[Row + j, Col + i].baseTile == true && AllTiles[Row + 1, Col + i].Number != 0)
                                {
                                    down = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + j, Col + i]);

                                }
                                else
                                {
                                    down = false;
                                    if (breakHorizontalCount < 2 && up == false && WillClearTiles.Contains(AllTiles[Row + 1, Col + i]))
                                    {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // The right run is closed.
                        right = false;


                        // When both horizontal directions are closed with a single horizontal
                        // tile, all horizontal and branch entries are removed as one block
                        // starting right after the vertical entries. Example: verticalCount 2,
                        // horizontalCount 1 and breakCount 2 remove indices 2 to 4.
                        if (horizontalCount < 2 && left == false && WillClearTiles.Contains(AllTiles[Row, Col + 1]))
                        {
                            WillClearTiles.RemoveRange(verticalCount, horizontalCount + breakCount);
                            horizontalCount = 0;
                        }
                    }
                }


                // The left side mirrors the right side and shares its counters, so its block
                // removal also covers entries found on the right.
                if (Col - i >= 0)
                {
                    if (AllTiles[Row, Col - t1].Number == AllTiles[Row, Col - i].Number && left == true && AllTiles[Row, Col - i].Number != 0 && AllTiles[Row, Col - i].baseTile == true)
                    {
                        left = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col - i]);

                        k = 0;
                        down = true;
                        up = true;
                        breakHorizontalCount = 0;
                        for (int j = 1; j < 6; j++, k++)
                        {
                            if (Row - j >= 0 && Col - i >= 0)
                            {
                                if (AllTiles[Row - k, Col - i].Number == AllTiles[Row - j, Col - i].Number && up == true && AllTiles[Row - j, Col - i].baseTile == true && AllTiles[Row - j, Col - i].Number != 0)
                                {
                                    up = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - j, Col - i]);

                                }
                                else
                                {
                                    up = false;
                                    if (breakHorizontalCount < 2 && down == false && WillClearTiles.Contains(AllTiles[Row - 1, Col - i]))
                                    {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            if (Row + j < 7 && Col - i >= 0)
                            {
                                if (AllTiles[Row + k, Col - i].Number == AllTiles[Row + j, Col - i].Number && down == true && AllTiles[Row + j, Col - i].baseTile == true && AllTiles[Row + j, Col - i].Number != 0)
                                {
                                    down = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + j, Col - i]);

                                }
                                else
                                {
                                    down = false;
                                    if (breakHorizontalCount < 2 && up == false && WillClearTiles.Contains(AllTiles[Row + 1, Col - i]))
                                    {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        left = false;


                        if (horizontalCount < 2 && right == false && WillClearTiles.Contains(AllTiles[Row, Col - 1]))
                        {
                            WillClearTiles.RemoveRange(verticalCount, horizontalCount + breakCount);
                            horizontalCount = 0;
                        }
                    }
                }
            }
        }

        // No group was found around this tile.
        if (WillClearTiles.Count == 0)
        {
            AllTiles[Row, Col].merged = true;
            if (ReturnTiles.Count != 0)
            {
                // The nested checks pass only when none of SelectedTiles[0] to [4] is both
                // unmerged and equal in number to this tile, so SelectedTiles must hold at least
                // five entries. Only then is the oldest queued ReturnTiles entry searched again.
                // The coroutine then ends early without advancing sorting.
                if (AllTiles[Row, Col].Number != SelectedTiles[0].Number || SelectedTiles[0].merged == true)
                {
                    if (AllTiles[Row, Col].Number != SelectedTiles[1].Number || SelectedTiles[1].merged == true)
                    {
                        if (AllTiles[Row, Col].Number != SelectedTiles[2].Number || SelectedTiles[2].merged == true)
                        {
                            if (AllTiles[Row, Col].Number != SelectedTiles[3].Number || SelectedTiles[3].merged == true)
                            {
                                if (AllTiles[Row, Col].Number != SelectedTiles[4].Number || SelectedTiles[4].merged == true)
                                {
                                    UpdateEmptyTiles();
                                    StopCoroutine(VerticalSearching(ReturnTiles[0].indRow, ReturnTiles[0].indCol));
                                    StartCoroutine(VerticalSearching(ReturnTiles[0].indRow, ReturnTiles[0].indCol));
                                    ReturnTiles[0].merged = true;
                                    ReturnTiles.RemoveAt(0);
                                    sameNumber = 0;

                                    yield break;
                                }
                            }
                        }
                    }
                }
            }
            AllTiles[Row, Col].merged = true;
            // sorting counts processed positions. Below 5 the next index is passed to Merging, and
            // reaching exactly 5 runs the end-of-turn work once.
            sorting++;
            if (sorting < 5)
            {
                Merging(sorting);
            }
            else if (sorting == 5)
            {
                // Columns 0 and 6 of this row are hidden at the end of the turn.
                AllTiles[Row, 6].gameObject.SetActive(false);
                AllTiles[Row, 0].gameObject.SetActive(false);
                // A combo bonus is shown only for two or more chained merges in this turn. The
                // counter is then reset for the next turn.
                if (comboCounter >= 2)
                {
                    StopCoroutine(ComboPoints(comboCounter));
                    StartCoroutine(ComboPoints(comboCounter));
                }
                comboCounter = 0;
                // Each base tile with Number 7 and jokerPassiveStart loses one jokerCount per
                // turn. Any base tile whose count reaches 0 goes up by one and has its count reset
                // to 7. Example: a 7 with jokerCount 1 drops to 0 and becomes 8 with jokerCount 7
                // in the same pass.
                foreach (Tile t in AllTiles)
                {
                    if (t.baseTile == true)
                    {
                        if (t.Number == 7 && t.jokerPassiveStart)
                        {
                            t.jokerCount--;
                            t.Number = 7;
                        }
                        if (t.jokerCount == 0)
                        {
                            t.Number++;
                            t.jokerCount = 7;
                        }
                    }
                }

                // previousScore keeps the score from before this turn's points, taken before
                // ScoreCalculation runs. The snapshot is skipped while jokerCalculated is set, and
                // that flag is cleared right after so the next turn snapshots normally.
                if (breakScore != 0)
                {
                    if (jokerCalculated == false)
                    {
                        previousScore = Score;
                    }
                    ScoreCalculation();
                }

                else if (breakScore == 0 && jokerCalculated == false)
                {
                    previousScore = Score;
                }
                if (jokerCalculated)
                {
                    jokerCalculated = false;
                }

                UpdateEmptyTiles();
                // New tiles are generated only in normal play or on the second tutorial level.
                // With no empty cell, the turn ends in game over unless a joker merge is in
                // progress.
                if (EmptyTiles.Count != 0 && activeScreen == ScreenTypes.StartGame)
                {
                    // generateCount is 1 with probability firstValue percent, otherwise 2. Once
                    // Numbers[6] is non-zero, the chance of a single tile drops from 50% to 10%.
                    // Random.Range with int arguments excludes 101, so randomValue runs from 1 to
                    // 100. Example: with Numbers[6] set, a roll of 10 gives 1 tile and 11 gives 2.
                    int firstValue = 50;
                    int secondValue = 50;
                    if (Numbers[6] != 0)
                    {
                        firstValue = 10;
                        secondValue = 90;
                    }
                    int randomValue = Random.Range(1, 101);

                    if (randomValue <= firstValue)
                    {
                        generateCount = 1;
                    }
                    else if (firstValue < randomValue && randomValue <= firstValue + secondValue)
                    {
                        generateCount = 2;
                    }
                    else
                    {
                        generateCount = 2;
                    }

                    // Every path below that starts WaitGenerate sets the three flags the same way
                    // first.
                    firstGenerate = true;
                    secondGenerate = false;

                    thirdGenerate = false;
                    // After a joker merge generation waits 0.5 s instead of 0. The flag is cleared
                    // so the next turn uses the zero delay.
                    if (jokerMergeActive)
                    {
                        StopCoroutine(WaitGenerate(0.5F));
                        StartCoroutine(WaitGenerate(0.5F));
                        jokerMergeActive = false;
                    }
                    else
                    {
                        StopCoroutine(WaitGenerate(0f));
                        StartCoroutine(WaitGenerate(0f));
                    }


                }
                else if (EmptyTiles.Count != 0 && activeScreen == ScreenTypes.TutorialLevelSecond)
                {
                    // On the second tutorial level, the previous button is disabled and the
                    // tutorial objects are hidden before generating.
                    previousButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    firstGenerate = true;
                    secondGenerate = false;

                    thirdGenerate = false;
                    tutorialObjects.SetActive(false);
                    StopCoroutine(WaitGenerate(0f));
                    StartCoroutine(WaitGenerate(0f));
                }
                else if (EmptyTiles.Count == 0 && jokerMergeActive == false)
                {
                    // Dragging is disabled before LateGameOver starts.
                    draggingActive = false;
                    StopCoroutine(LateGameOver());
                    StartCoroutine(LateGameOver());
                }

                else if (EmptyTiles.Count == 0 && jokerMergeActive == true)
                {
                    // A full board during a joker merge still schedules generation, 1.2 s later,
                    // instead of ending the game.
                    firstGenerate = true;
                    secondGenerate = false;
                    thirdGenerate = false;
                    jokerMergeActive = false;
                    StopCoroutine(WaitGenerate(1.2F));
                    StartCoroutine(WaitGenerate(1.2F));
                }

                // This turn's move direction is kept in previousLeftRight and previousUpDown, and
                // the current flags are cleared for the next move.
                previousLeftRight = leftRightMove;
                previousUpDown = downUpMove;
                downUpMove = false;
                leftRightMove = false;
                sameNumber = 0;

                // Clearing merged on SelectedTiles lets the next turn's checks consider them
                // again.
                foreach (Tile t in SelectedTiles)
                {
                    t.merged = false;
                }


            }
        }

        else if (WillClearTiles.Count != 0)
        {
            // An origin of 7 is a joker. It clears its group together with every orthogonal
            // neighbour of the group instead of merging into one tile.
            if (AllTiles[Row, Col].Number == 7)
            {

                // FuseUp is raised only while achievement 34 is not yet completed.
                if (GameServiceController.instance.achCompleted[34] == false)
                {
                    FuseUp = 1;

                }
                // The origin joins the group, and every group tile is flagged jokerTile first. The
                // neighbour pass below therefore never picks a group tile, or the same neighbour
                // twice.
                WillClearTiles.Add(AllTiles[Row, Col]);
                foreach (Tile t in WillClearTiles)
                {
                    t.jokerTile = true;
                }
                foreach (Tile t in WillClearTiles)
                {
                    // Neighbours are read at indRow ± 1 and indCol ± 1 without bounds checks, so
                    // group tiles must not lie on row or column 0 or 6. Each qualifying neighbour
                    // records in jokerRow and jokerCol the group tile that claimed it, and adds 1
                    // to totalJokerScore unless its Number is 8.
                    if (AllTiles[t.indRow + 1, t.indCol].baseTile == true && AllTiles[t.indRow + 1, t.indCol].jokerTile == false && AllTiles[t.indRow + 1, t.indCol].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[t.indRow + 1, t.indCol]);
                        AllTiles[t.indRow + 1, t.indCol].jokerTile = true;
                        AllTiles[t.indRow + 1, t.indCol].jokerRow = t.indRow;
                        AllTiles[t.indRow + 1, t.indCol].jokerCol = t.indCol;
                        if (AllTiles[t.indRow + 1, t.indCol].Number != 8 && AllTiles[t.indRow + 1, t.indCol].Number != 0)
                        {
                            totalJokerScore += 1;
                        }
                    }
                    if (AllTiles[t.indRow - 1, t.indCol].baseTile == true && AllTiles[t.indRow - 1, t.indCol].jokerTile == false && AllTiles[t.indRow - 1, t.indCol].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[t.indRow - 1, t.indCol]);
                        AllTiles[t.indRow - 1, t.indCol].jokerTile = true;
                        AllTiles[t.indRow - 1, t.indCol].jokerRow = t.indRow;
                        AllTiles[t.indRow - 1, t.indCol].jokerCol = t.indCol;
                        if (AllTiles[t.indRow - 1, t.indCol].Number != 8 && AllTiles[t.indRow - 1, t.indCol].Number != 0)
                        {
                            totalJokerScore += 1;
                        }
                    }

                    if (AllTiles[t.indRow, t.indCol + 1].baseTile == true && AllTiles[t.indRow, t.indCol + 1].jokerTile == false && AllTiles[t.indRow, t.indCol + 1].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[t.indRow, t.indCol + 1]);
                        AllTiles[t.indRow, t.indCol + 1].jokerTile = true;
                        AllTiles[t.indRow, t.indCol + 1].jokerRow = t.indRow;
                        AllTiles[t.indRow, t.indCol + 1].jokerCol = t.indCol;
                        if (AllTiles[t.indRow, t.indCol + 1].Number != 8 && AllTiles[t.indRow, t.indCol + 1].Number != 0)
                        {
                            totalJokerScore += 1;
                        }
                    }

                    if (AllTiles[t.indRow, t.indCol - 1].baseTile == true && AllTiles[t.indRow, t.indCol - 1].jokerTile == false && AllTiles[t.indRow, t.indCol - 1].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[t.indRow, t.indCol - 1]);
                        AllTiles[t.indRow, t.indCol - 1].jokerTile = true;
                        AllTiles[t.indRow, t.indCol - 1].jokerRow = t.indRow;
                        AllTiles[t.indRow, t.indCol - 1].jokerCol = t.indCol;
                        if (AllTiles[t.indRow, t.indCol - 1].Number != 8 && AllTiles[t.indRow, t.indCol - 1].Number != 0)
                        {
                            totalJokerScore += 1;
                        }
                    }
                }
                // Both counts include the origin.
                mergeJokerCount = WillClearTiles.Count;
                staticJokerCount = WillClearTiles.Count;


                jokerMergeActive = true;
                PossibilityCounter = 1;
                // Each neighbour stores its current anchored position before its
                // JokerTranslateActive animation starts. Achievement flags are set only for
                // numbers 1 to 6 whose achievement (indices 4, 9, 14, 19, 24, 29) is not yet
                // completed.
                foreach (Tile t in WillClearJokers)
                {
                    t.baseMergePosition = t.tileTransform.anchoredPosition;
                    StopCoroutine(t.JokerTranslateActive());
                    StartCoroutine(t.JokerTranslateActive());
                    if (achActive)
                    {
                        if (t.Number == 1 && GameServiceController.instance.achCompleted[4] == false)
                        {
                            MergeOne = 1;
                        }
                        else if (t.Number == 2 && GameServiceController.instance.achCompleted[9] == false)
                        {
                            MergeTwo = 1;
                        }
                        else if (t.Number == 3 && GameServiceController.instance.achCompleted[14] == false)
                        {
                            MergeThree = 1;
                        }
                        else if (t.Number == 4 && GameServiceController.instance.achCompleted[19] == false)
                        {
                            MergeFour = 1;
                        }
                        else if (t.Number == 5 && GameServiceController.instance.achCompleted[24] == false)
                        {
                            MergeFive = 1;
                        }
                        else if (t.Number == 6 && GameServiceController.instance.achCompleted[29] == false)
                        {
                            MergeSix = 1;
                        }
                    }
                }

                foreach (Tile t in WillClearTiles)
                {
                    // SetAsLastSibling draws each group tile above its sibling tiles during
                    // MergeJokers. jokerTile is reset only on group tiles here, so the neighbours
                    // keep theirs.
                    t.transform.SetAsLastSibling();
                    StopCoroutine(t.MergeJokers());
                    StartCoroutine(t.MergeJokers());
                    t.jokerTile = false;
                }
                SoundManager.instance.PlaySingle(7);
                // Both lists are emptied so the next search starts from an empty WillClearTiles,
                // which the removal indices above rely on.
                WillClearTiles.Clear();
                WillClearJokers.Clear();
            }
            else
            {
                // mergeRow, mergeColoumn and mergePosition record the merge target that
                // VerticalLoopSearching later upgrades.
                comboCount++;
                int distance = 0;
                mergeDistance = 0;
                mergePosition = AllTiles[Row, Col].tileTransform.anchoredPosition;
                mergeRow = Row;
                mergeColoumn = Col;
                // Unlike the joker path, these achievement flags are set without checking
                // achCompleted.
                if (achActive)
                {
                    if (AllTiles[Row, Col].Number == 1)
                    {
                        MergeOne = 1;
                    }
                    else if (AllTiles[Row, Col].Number == 2)
                    {
                        MergeTwo = 1;
                    }
                    else if (AllTiles[Row, Col].Number == 3)
                    {
                        MergeThree = 1;
                    }
                    else if (AllTiles[Row, Col].Number == 4)
                    {
                        MergeFour = 1;
                    }
                    else if (AllTiles[Row, Col].Number == 5)
                    {
                        MergeFive = 1;
                    }
                    else if (AllTiles[Row, Col].Number == 6)
                    {
                        MergeSix = 1;
                    }
                }

                foreach (Tile t in WillClearTiles)
                {
                    if (achActive)
                    {
                        if (t.Number == 1)
                        {
                            MergeOne = 1;
                        }
                        else if (t.Number == 2)
                        {
                            MergeTwo = 1;
                        }
                        else if (t.Number == 3)
                        {
                            MergeThree = 1;
                        }
                        else if (t.Number == 4)
                        {
                            MergeFour = 1;
                        }
                        else if (t.Number == 5)
                        {
                            MergeFive = 1;
                        }
                        else if (t.Number == 6)
                        {
                            MergeSix = 1;
                        }
                    }
                    t.basePosition = t.tileTransform.anchoredPosition;
                    // Manhattan distance from the origin, so a tile one column right and two rows
                    // up has distance 3. Distances 1 to 6 are tallied and flagged on the tile.
                    // Larger ones match no case but can still raise mergeDistance, the largest
                    // distance in the group.
                    distance = Mathf.Abs(t.indRow - AllTiles[Row, Col].indRow) + Mathf.Abs(t.indCol - AllTiles[Row, Col].indCol);
                    switch (distance)
                    {
                        case 1:
                            mergeDistanceOne++;
                            t.distanceOne = true;
                            break;
                        case 2:
                            mergeDistanceTwo++;
                            t.distanceTwo = true;
                            break;
                        case 3:
                            mergeDistanceThree++;
                            t.distanceThree = true;
                            break;
                        case 4:
                            mergeDistanceFour++;
                            t.distanceFour = true;
                            break;
                        case 5:
                            mergeDistanceFive++;
                            t.distanceFive = true;
                            break;
                        case 6:
                            mergeDistanceSix++;
                            t.distanceSix = true;
                            break;
                    }
                    if (distance > mergeDistance)
                    {
                        mergeDistance = distance;
                    }
                    t.mergeSelected = true;
                    t.PlayCoreMergedAnimation();

                }
                AllTiles[Row, Col].coreMerged = true;
                AllTiles[Row, Col].PlayCoreMergedAnimation();


                // Sound 4 plays only for a first merge of exactly three tiles, two cleared plus
                // the origin. Bigger groups and chained merges play sound 5.
                if (comboCounter < 1)
                {
                    if (WillClearTiles.Count + 1 == 3)
                    {
                        SoundManager.instance.PlaySingle(4);
                    }
                    else
                    {
                        SoundManager.instance.PlaySingle(5);
                    }
                }
                else
                {
                    SoundManager.instance.PlaySingle(5);
                }
                // breakScore grows by number times group size, so three 4s give 4 × 3 = 12.
                // goldScore grows by the group size alone.
                breakScore += AllTiles[Row, Col].Number * (WillClearTiles.Count + 1);
                goldScore += WillClearTiles.Count + 1;


                // The origin is queued in ReturnTiles and sameNumber counts the queued entries, so
                // VerticalLoopSearching finds it at index sameNumber - 1.
                ReturnTiles.Add(AllTiles[Row, Col]);

                sameNumber++;
                AllTiles[Row, Col].merged = true;
            }

        }
    }

    /// <summary>
    /// Works on the state a normal merge in VerticalSearching left behind, and expects
    /// WillClearTiles to still hold the group. It raises the target at mergeRow, mergeColoumn by
    /// one, clears the group's animation flags and awards a size bonus. It then re-searches the
    /// upgraded tile for a chain merge or advances sorting.
    /// </summary>
    public void VerticalLoopSearching()
    {
        comboCounter++;
        // When the target is not already 7, jokerPassiveStart is cleared before the increment. A
        // tile that has just become 7 from 6 therefore starts with its countdown off.
        if (AllTiles[mergeRow, mergeColoumn].Number != 7)
        {
            AllTiles[mergeRow, mergeColoumn].jokerPassiveStart = false;
        }
        AllTiles[mergeRow, mergeColoumn].Number++;
        mergeStart = false;
        mergeDistance = 0;


        mergePosition = new Vector2(0, 0);
        foreach (Tile t in WillClearTiles)
        {
            t.mergeSelected = false;
            t.distanceOne = false;
            t.distanceTwo = false;
            t.distanceThree = false;
            t.distanceFour = false;
            t.distanceFive = false;
            t.distanceSix = false;
            t.basePosition = new Vector2(0, 0);
        }
        // Groups of four or more, counting the origin, earn 5 × (size − 3) points, capped at 45
        // from 12 tiles on. Example: five cleared tiles plus the origin make 6 tiles and give 15.
        if (WillClearTiles.Count + 1 >= 4)
        {
            if (WillClearTiles.Count + 1 == 4)
            {
                extraScore += 5;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(5);
            }
            else if (WillClearTiles.Count + 1 == 5)
            {
                extraScore += 10;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(10);
            }
            else if (WillClearTiles.Count + 1 == 6)
            {
                extraScore += 15;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(15);
            }
            else if (WillClearTiles.Count + 1 == 7)
            {
                extraScore += 20;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(20);
            }
            else if (WillClearTiles.Count + 1 == 8)
            {
                extraScore += 25;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(25);
            }
            else if (WillClearTiles.Count + 1 == 9)
            {
                extraScore += 30;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(30);
            }
            else if (WillClearTiles.Count + 1 == 10)
            {
                extraScore += 35;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(35);
            }
            else if (WillClearTiles.Count + 1 == 11)
            {
                extraScore += 40;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(40);
            }
            else
            {
                extraScore += 45;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(45);
            }

        }
        // The group is cleared only after its size has been used for the bonus.
        WillClearTiles.Clear();
        // Same SelectedTiles test as in VerticalSearching, but against Number - 1, the value
        // before the increment. If no unmerged selected tile still has that value,
        // ReturnTiles[sameNumber - 1] is searched again with its new number, which lets merges
        // chain. It is then dequeued and sameNumber lowered, so sameNumber must be at least 1
        // here.
        if (ReturnTiles.Count != 0)
        {
            if (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[0].Number || SelectedTiles[0].merged == true)
            {
                if (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[1].Number || SelectedTiles[1].merged == true)
                {
                    if (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[2].Number || SelectedTiles[2].merged == true)
                    {
                        if (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[3].Number || SelectedTiles[3].merged == true)
                        {
                            if (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[4].Number || SelectedTiles[4].merged == true)
                            {
                                UpdateEmptyTiles();
                                StopCoroutine(VerticalSearching(ReturnTiles[sameNumber - 1].indRow, ReturnTiles[sameNumber - 1].indCol));
                                StartCoroutine(VerticalSearching(ReturnTiles[sameNumber - 1].indRow, ReturnTiles[sameNumber - 1].indCol));
                                ReturnTiles[sameNumber - 1].merged = true;
                                ReturnTiles.RemoveAt(sameNumber - 1);
                                sameNumber--;


                                return;
                            }
                        }
                    }
                }
            }
        }
        // Otherwise sorting advances as in VerticalSearching. At 5, this path only resets
        // sameNumber and the merged flags and starts WaitGenerate with no delay. It skips the
        // combo, joker and score steps of the other end-of-turn path.
        sorting++;
        if (sorting < 5)
        {
            Merging(sorting);
        }
        else if (sorting == 5)
        {
            sameNumber = 0;
            foreach (Tile t in SelectedTiles)
            {
                t.merged = false;
            }
            UpdateEmptyTiles();
            StopCoroutine(WaitGenerate(0f));
            StartCoroutine(WaitGenerate(0f));
        }
    }
}
