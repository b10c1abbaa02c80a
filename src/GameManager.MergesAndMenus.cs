/*
 * Runs the chain of matching and merging on the tile board, plus the restart, pause, back-turn and
 * menu flows around it. A scan (RandomGenerateMerge, started by JokerMerge or
 * RandomGenerateLoopSearching) collects equal runs around one cell into WillClearTiles. A normal
 * merge records the center and its scoring; RandomGenerateLoopSearching then raises the center's
 * Number, clears the list and rescans the same cell, so cascades continue. A center holding 7
 * instead spreads to orthogonal neighbours through WillClearJokers, and JokerGenerateLoopSearching
 * reads the flags it leaves. When a scan finds nothing, scores are settled and the game-start or
 * turn sequence resumes through WaitGenerate, steered by firstGenerate, secondGenerate and
 * thirdGenerate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Coroutine that waits searchTime seconds, then scans from (Row, Col) for runs of the same
    /// Number. It then takes one of three paths: a joker spread, a recorded normal merge, or, when
    /// WillClearTiles is empty, settling the chain and resuming the screen flow. A cell holding 0
    /// or 8 skips the scan, and WillClearTiles.Count alone then picks the path. Each direction
    /// reaches at most five cells (i runs 1..5), and indices stay within 0..6.
    /// </summary>
    IEnumerator RandomGenerateMerge(int Row, int Col) {

        yield return new WaitForSeconds(searchTime);
        if (AllTiles[Row, Col].Number != 0 && AllTiles[Row, Col].Number != 8) {
            // horizontalCount and verticalCount count the entries taken on the center's row and
            // column. breakCount counts every entry from the horizontal branches off the column,
            // and breakHorizontalCount counts only those on the branch row now being scanned. The
            // removal indices below assume entries are appended in this order (horizontal first,
            // then vertical with their branches) onto an empty list.
            int horizontalCount = 0;
            int verticalCount = 0;
            int breakCount = 0;
            int breakHorizontalCount = 0;
            // The direction flags are fields shared with the vertical pass. Each turns false at
            // its side's first mismatch, so that side stops collecting after its first gap.
            right = true;
            left = true;
            up = true;
            down = true;
            // t trails i by one, so each step compares a cell with the previous cell in the same
            // direction rather than with the center. Because a run must be unbroken, this still
            // yields a chain of one value.
            int t = 0;

            // Example on the center's row, with Col 2 holding 3, Col 1 holding 4, Col 3 holding 3
            // and Col 4 holding 5. At i=1 Col 3 is added (count 1) and the left side stops. At i=2
            // the right side stops, both sides are now stopped with fewer than two entries, and
            // index 0 is removed and the count reset. A line therefore counts only when at least
            // two neighbours match, three tiles including the center.
            for (int i = 1; i < 6; i++) 
            {
                // Columns run 0..6; once Col + i passes 6, this side is no longer tested or marked
                // stopped.
                if (Col + i < 7)
                {
                    // A neighbour joins only while this side is still running and only if it is
                    // nonzero and has baseTile set. The pruning in the else part is re-checked on
                    // every later step, so it fires once both sides have stopped.
                    if (AllTiles[Row, Col + t].Number == AllTiles[Row, Col + i].Number && right == true && AllTiles[Row, Col + i].Number != 0 && AllTiles[Row, Col + i].baseTile == true)
                    {
                        right = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col + i]);
                    }
                    else
                    {
                        right = false;
                        // The Contains test on the adjacent right cell guards the removal of index
                        // 0, the first horizontal entry appended.
                        if (horizontalCount < 2 && left == false && WillClearTiles.Contains(AllTiles[Row, Col + 1]) == true) {
                            WillClearTiles.RemoveAt(0);
                            horizontalCount = 0;
                        }
                    }
                }
                if (Col - i >= 0)
                {
                    // Mirror of the right-hand test, stepping left down to column 0; its pruning
                    // checks the adjacent left cell.
                    if (AllTiles[Row, Col - t].Number == AllTiles[Row, Col - i].Number && left == true && AllTiles[Row, Col - i].Number != 0 && AllTiles[Row, Col - i].baseTile == true)
                    {
                        left = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col - i]);
                    }
                    else
                    {
                        left = false;
                        if (horizontalCount < 2 && right == false && WillClearTiles.Contains(AllTiles[Row, Col - 1]) == true) {
                            WillClearTiles.RemoveAt(0);
                            horizontalCount = 0;
                        }
                    }
                }
                t++;
            }

            // Vertical pass: the same trailing comparison runs up and down the column, and each
            // matching column cell gets its own horizontal branch scan. left and right are reused
            // for those branches, so they are reset here and again before each branch; up and down
            // keep the values set before the horizontal pass.
            t = 0;
            int k = 0;
            right = true;
            left = true;
            breakHorizontalCount = 0;
            for (int i = 1; i < 6; i++)
            {
                if (Row - i >= 0)
                {
                    // up and down were set true before the horizontal pass and are not changed
                    // there, so the vertical scan starts with both sides running.
                    if (AllTiles[Row - t, Col].Number == AllTiles[Row - i, Col].Number && up == true && AllTiles[Row - i, Col].baseTile == true && AllTiles[Row - i, Col].Number != 0)
                    {
                        up = true;
                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row - i, Col]);

                        // k does for the branch row what t does for the center row: each branch
                        // cell is compared with the one before it, starting from the matched
                        // column cell itself.
                        k = 0;
                        left = true;
                        right = true;
                        breakHorizontalCount = 0;
                        // Example: a matched column cell with two equal cells to its right and a
                        // different one to its left adds two branch entries (breakCount 2), and
                        // they are kept. A branch with only one match is trimmed once both of its
                        // sides have stopped.
                        for (int j = 1; j < 6; j++)
                        {
                            if (Row - i >= 0 && Col + j < 7)
                            {
                                if (AllTiles[Row - i, Col + k].Number == AllTiles[Row - i, Col + j].Number && right == true && AllTiles[Row - i, Col + j].baseTile == true && AllTiles[Row - i, Col + j].Number != 0)
                                {
                                    right = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - i, Col + j]);
                                }
                                else
                                {
                                    right = false;
                                    if (breakHorizontalCount < 2 && left == false && WillClearTiles.Contains(AllTiles[Row - i, Col + 1]) == true) {
                                        // verticalCount + horizontalCount + breakCount - 1 is the
                                        // index of the last entry, the branch cell just added. For
                                        // example, with 2 horizontal, 1 vertical and 1 branch
                                        // entry, index 3 is removed.
                                        WillClearTiles.RemoveAt(verticalCount + horizontalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            if (Row - i >= 0 && Col - j >= 0)
                            {
                                if (AllTiles[Row - i, Col - k].Number == AllTiles[Row - i, Col - j].Number && left == true && AllTiles[Row - i, Col - j].baseTile == true && AllTiles[Row - i, Col - j].Number != 0)
                                {
                                    left = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - i, Col - j]);
                                }
                                else
                                {
                                    left = false;
                                    if (breakHorizontalCount < 2 && right == false && WillClearTiles.Contains(AllTiles[Row - i, Col - 1]) == true) {
                                        WillClearTiles.RemoveAt(verticalCount + horizontalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            k++;
                        }

                    }
                    else
                    {
                        up = false;
                        // A column run shorter than two cells is dropped together with all branch
                        // entries. RemoveRange starts right after the horizontal entries and
                        // covers verticalCount + breakCount items; for example, 2 horizontal, 1
                        // vertical and 2 branch entries remove indices 2 to 4.
                        if (verticalCount < 2 && down == false && WillClearTiles.Contains(AllTiles[Row - 1, Col]) == true) {
                            WillClearTiles.RemoveRange(horizontalCount, verticalCount + breakCount);
                            verticalCount = 0;
                        }
                    }
                }
                // Mirror of the upward scan for rows below the center, reaching down to row 6,
                // with the same branch scan and trimming.
                if (Row + i < 7)
                {
                    if (AllTiles[Row + t, Col].Number == AllTiles[Row + i, Col].Number && down == true && AllTiles[Row + i, Col].baseTile == true && AllTiles[Row + i, Col].Number != 0)
                    {
                        down = true;
                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row + i, Col]);

                        k = 0;
                        left = true;
                        right = true;
                        breakHorizontalCount = 0;
                        for (int j = 1; j < 6; j++)
                        {
                            if (Row + i < 7 && Col + j < 7)
                            {
                                if (AllTiles[Row + i, Col + k].Number == AllTiles[Row + i, Col + j].Number && right == true && AllTiles[Row + i, Col + j].baseTile == true && AllTiles[Row + i, Col + j].Number != 0)
                                {
                                    right = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + i, Col + j]);
                                }
                                else
                                {
                                    right = false;
                                    if (breakHorizontalCount < 2 && left == false && WillClearTiles.Contains(AllTiles[Row + i, Col + 1]) == true) {
                                        WillClearTiles.RemoveAt(verticalCount + horizontalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            if (Row + i < 7 && Col - j >= 0)
                            {
                                if (AllTiles[Row + i, Col - k].Number == AllTiles[Row + i, Col - j].Number && left == true && AllTiles[Row + i, Col - j].baseTile == true && AllTiles[Row + i, Col - j].Number != 0)
                                {
                                    left = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + i, Col - j]);
                                }
                                else
                                {
                                    left = false;
                                    if (breakHorizontalCount < 2 && right == false && WillClearTiles.Contains(AllTiles[Row + i, Col - 1]) == true) {
                                        WillClearTiles.RemoveAt(verticalCount + horizontalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            k++;
                        }

                    }
                    else
                    {
                        down = false;
                        if (verticalCount < 2 && up == false && WillClearTiles.Contains(AllTiles[Row + 1, Col]) == true)
                        {
                            WillClearTiles.RemoveRange(horizontalCount, verticalCount + breakCount);
                            verticalCount = 0;
                        }
                    }
                }
                t++;
            }
        }
        // Any entry left after trimming means a merge; the center's own Number decides between the
        // joker and normal paths.
        if (WillClearTiles.Count != 0)
        {
            // Joker path: the center is added to the group, and every group tile is marked
            // jokerTile. Then each orthogonal neighbour of the group that is nonzero, has baseTile
            // set and is not yet marked joins WillClearJokers. Because neighbours are marked as
            // they are taken, one shared by two group tiles is added only once.
            if (AllTiles[Row, Col].Number == 7)//JOKER--------------------
            {
                if (!GameServiceController.instance.achCompleted[34])
                {
                    // FuseUp is raised only while achCompleted[34] is false in the shared
                    // GameServiceController instance.
                    FuseUp = 1;
                }
                WillClearTiles.Add(AllTiles[Row, Col]);
                foreach (Tile tile in WillClearTiles)
                    tile.jokerTile = true;
                foreach (Tile tile in WillClearTiles)
                {
                    // jokerRow and jokerCol record which group tile reached this neighbour. Each
                    // taken neighbour whose Number is not 8 adds one to totalJokerScore, which
                    // JokerScoreCalculation settles later; a Number 8 neighbour still joins the
                    // list but scores nothing.
                    if (AllTiles[tile.indRow + 1, tile.indCol].baseTile == true && AllTiles[tile.indRow + 1, tile.indCol].jokerTile == false && AllTiles[tile.indRow + 1, tile.indCol].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[tile.indRow + 1, tile.indCol]);
                        AllTiles[tile.indRow + 1, tile.indCol].jokerTile = true;
                        
                        AllTiles[tile.indRow + 1, tile.indCol].jokerRow = tile.indRow;
                        AllTiles[tile.indRow + 1, tile.indCol].jokerCol = tile.indCol;
                       
                        if (AllTiles[tile.indRow + 1, tile.indCol].Number != 8 && AllTiles[tile.indRow + 1, tile.indCol].Number != 0)
                            totalJokerScore += 1;
                    }
                    if (AllTiles[tile.indRow - 1, tile.indCol].baseTile == true && AllTiles[tile.indRow - 1, tile.indCol].jokerTile == false && AllTiles[tile.indRow - 1, tile.indCol].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[tile.indRow - 1, tile.indCol]);
                        AllTiles[tile.indRow - 1, tile.indCol].jokerTile = true;

                        AllTiles[tile.indRow - 1, tile.indCol].jokerRow = tile.indRow;
                        AllTiles[tile.indRow - 1, tile.indCol].jokerCol = tile.indCol;

                        if (AllTiles[tile.indRow - 1, tile.indCol].Number != 8 && AllTiles[tile.indRow - 1, tile.indCol].Number != 0)
                            totalJokerScore += 1;
                    }
                    if (AllTiles[tile.indRow, tile.indCol + 1].baseTile == true && AllTiles[tile.indRow, tile.indCol + 1].jokerTile == false && AllTiles[tile.indRow, tile.indCol + 1].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[tile.indRow, tile.indCol + 1]);
                        AllTiles[tile.indRow, tile.indCol + 1].jokerTile = true;

                        AllTiles[tile.indRow, tile.indCol + 1].jokerRow = tile.indRow;
                        AllTiles[tile.indRow, tile.indCol + 1].jokerCol = tile.indCol;

                        if (AllTiles[tile.indRow, tile.indCol + 1].Number != 8 && AllTiles[tile.indRow, tile.indCol + 1].Number != 0)
                            totalJokerScore += 1;
                    }
                    if (AllTiles[tile.indRow, tile.indCol - 1].baseTile == true && AllTiles[tile.indRow, tile.indCol - 1].jokerTile == false && AllTiles[tile.indRow, tile.indCol - 1].Number != 0)
                    {
                        WillClearJokers.Add(AllTiles[tile.indRow, tile.indCol - 1]);
                        AllTiles[tile.indRow, tile.indCol - 1].jokerTile = true;
                        
                        AllTiles[tile.indRow, tile.indCol - 1].jokerRow = tile.indRow;
                        AllTiles[tile.indRow, tile.indCol - 1].jokerCol = tile.indCol;
                       
                        if (AllTiles[tile.indRow, tile.indCol - 1].Number != 8 && AllTiles[tile.indRow, tile.indCol - 1].Number != 0)
                            totalJokerScore += 1;
                    }
                }
                // mergeJokerCount and staticJokerCount include the center, so two matched tiles
                // plus the joker give 3. staticJokerCount is the count JokerScoreCalculation
                // multiplies.
                randomJokerActive = true;
                jokerMergeActive = true;
                PossibilityCounter = 1;
                mergeJokerCount = WillClearTiles.Count;
                staticJokerCount = WillClearTiles.Count;
                // Each absorbed neighbour saves its current position as baseMergePosition and runs
                // RandomJokerTranslateActive, hosted on this GameManager. The Merge flags are
                // raised only for Numbers 1..6 whose achCompleted entry is still false, and only
                // while achActive.
                foreach (Tile tile in WillClearJokers)
                {
                    tile.baseMergePosition = tile.tileTransform.anchoredPosition;
                    StopCoroutine(tile.RandomJokerTranslateActive());
                    StartCoroutine(tile.RandomJokerTranslateActive());

                        if (achActive)
                        {
                            if (tile.Number == 1 && !GameServiceController.instance.achCompleted[4])
                                MergeOne = 1;
                            else if (tile.Number == 2 && !GameServiceController.instance.achCompleted[9])
                                MergeTwo = 1;
                            else if (tile.Number == 3 && !GameServiceController.instance.achCompleted[14])
                                MergeThree = 1;
                            else if (tile.Number == 4 && !GameServiceController.instance.achCompleted[19])
                                MergeFour = 1;
                            else if (tile.Number == 5 && !GameServiceController.instance.achCompleted[24])
                                MergeFive = 1;
                            else if (tile.Number == 6 && !GameServiceController.instance.achCompleted[29])
                                MergeSix = 1;
                        }
                }
                // Group tiles move to the end of their parent's children, so the UI draws them
                // above the neighbours. They run RandomMergeJokers and drop their jokerTile mark,
                // while absorbed neighbours keep theirs.
                foreach (Tile tile in WillClearTiles)
                {
                    tile.transform.SetAsLastSibling();
                    StopCoroutine(tile.RandomMergeJokers());
                    StartCoroutine(tile.RandomMergeJokers());
                    tile.jokerTile = false;
                }
                SoundManager.instance.PlaySingle(7);
                // Both lists are emptied here, so this path leaves nothing for
                // RandomGenerateLoopSearching; JokerGenerateLoopSearching reads the
                // randomJokerActive and jokerMergeActive flags set above.
                WillClearTiles.Clear();
                WillClearJokers.Clear();

                firstGenerate = true;
                secondGenerate = false;
                thirdGenerate = false;
            }
            else
            {
                // Normal merge: after a 0.2 s pause, the center is recorded in mergeRow,
                // mergeColoumn and mergePosition, which RandomGenerateLoopSearching reads and
                // clears. comboCount counts the merges in this chain for ScoreCalculation.
                yield return new WaitForSeconds(0.2f);
        
                comboCount++;
                int distance = 0;
                mergeDistance = 0;
                mergePosition = AllTiles[Row, Col].tileTransform.anchoredPosition;
                mergeRow = Row;
                mergeColoumn = Col;
                generate = true;

                // Unlike the joker path, these Merge flags ignore achCompleted; they are raised
                // for the center and for every matched tile.
                if (achActive)
                {
                    if (AllTiles[Row, Col].Number == 1)
                        MergeOne = 1;
                    else if (AllTiles[Row, Col].Number == 2)
                        MergeTwo = 1;
                    else if (AllTiles[Row, Col].Number == 3)
                        MergeThree = 1;
                    else if (AllTiles[Row, Col].Number == 4)
                        MergeFour = 1;
                    else if (AllTiles[Row, Col].Number == 5)
                        MergeFive = 1;
                    else if (AllTiles[Row, Col].Number == 6)
                        MergeSix = 1;
                }

                    foreach (Tile tile in WillClearTiles)
                    { 
                        if (achActive)
                        {
                            if (tile.Number == 1)
                                MergeOne = 1;
                            else if (tile.Number == 2)
                                MergeTwo = 1;
                            else if (tile.Number == 3)
                                MergeThree = 1;
                            else if (tile.Number == 4)
                                MergeFour = 1;
                            else if (tile.Number == 5)
                                MergeFive = 1;
                            else if (tile.Number == 6)
                                MergeSix = 1;
                        }

                        tile.basePosition = tile.tileTransform.anchoredPosition;
                        // Manhattan distance from a matched tile to the center; a branch tile one
                        // row up and two columns right gives 3. Distances 1..6 set a per-tile flag
                        // and bump a per-distance counter. Larger distances set neither but can
                        // still raise mergeDistance, which keeps the largest value seen, so tiles
                        // at 1, 2 and 3 leave it at 3.
                        distance = Mathf.Abs(tile.indRow - AllTiles[Row, Col].indRow) + Mathf.Abs(tile.indCol - AllTiles[Row, Col].indCol);
                        if (distance == 1)
                        {
                            mergeDistanceOne += 1;
                            tile.distanceOne = true;
                        }
                        else if (distance == 2)
                        {
                            mergeDistanceTwo += 1;
                            tile.distanceTwo = true;
                        }
                        else if (distance == 3)
                        {
                            mergeDistanceThree += 1;
                            tile.distanceThree = true;
                        }
                        else if (distance == 4)
                        {
                            mergeDistanceFour += 1;
                            tile.distanceFour = true;
                        }
                        else if (distance == 5)
                        {
                            mergeDistanceFive += 1;
                            tile.distanceFive = true;
                        }
                        else if (distance == 6)
                        {
                            mergeDistanceSix += 1;
                            tile.distanceSix = true;
                        }

                        if (distance > mergeDistance)
                            mergeDistance = distance;
                        tile.mergeSelected = true;
                        tile.PlayCoreMergedAnimation();
                    }
                    // The center is flagged coreMerged rather than mergeSelected and animates
                    // along with the group.
                    AllTiles[Row, Col].coreMerged = true;
                    AllTiles[Row, Col].PlayCoreMergedAnimation();

                    // Sound 4 plays only for an exact three-tile merge (two matches plus the
                    // center) while comboCounter is below 1, which holds for the first merge of a
                    // chain; every other merge plays sound 5.
                    if (comboCounter < 1)
                    {
                        if (WillClearTiles.Count + 1 == 3)
                            SoundManager.instance.PlaySingle(4);
                        else
                            SoundManager.instance.PlaySingle(5);
                    }
                    else
                        SoundManager.instance.PlaySingle(5);
                        // breakScore gains the center's value times the tiles merged, and
                        // goldScore gains the tile count; three 4s add 12 and 3. ScoreCalculation
                        // settles both when a scan finds no match. WillClearTiles stays filled for
                        // RandomGenerateLoopSearching.
                        breakScore += AllTiles[Row, Col].Number * (WillClearTiles.Count + 1);
                        goldScore += WillClearTiles.Count + 1;
                        ReturnTiles.Add(AllTiles[Row, Col]);
              
            }
        }
        else
        {
            // No match ends the chain. ComboPoints runs only when comboCounter, the number of
            // rescan rounds, reached 2 or more. Zeroing searchTime makes the next scan's initial
            // wait zero seconds unless something sets it again.
            if (comboCounter >= 2)
            {
                StopCoroutine(ComboPoints(comboCounter));
                StartCoroutine(ComboPoints(comboCounter));
            }

            comboCounter = 0;
            searchTime = 0;
            // Scores are settled only when a normal merge added to breakScore; the joker path
            // scores through JokerScoreCalculation instead.
            if (breakScore != 0)
                ScoreCalculation();

            // UpdateEmptyTiles must run first, because the branches below read EmptyTiles.Count.
            UpdateEmptyTiles();


            // The rest resumes flow by screen. In the second tutorial level, a set secondGenerate
            // restarts WaitGenerate; otherwise dragging is enabled and the screen becomes
            // StartGame.
            if (activeScreen == ScreenTypes.TutorialLevelSecond)
            {
                if (secondGenerate == true)
                {
                    StopCoroutine(WaitGenerate(0f));
                    StartCoroutine(WaitGenerate(0f));
                }
                else
                {
                    draggingActive = true;
                    activeScreen = ScreenTypes.StartGame;
                }
            }
            else if (activeScreen == ScreenTypes.StartGame && newGame == false)
            {
                // In a running game, generateCount picks the branch. A full board shows bgEffect;
                // if cells are free while it is shown, bgEffectActive is set instead of hiding it
                // here.
                if (generateCount == 1)
                {
                    if (EmptyTiles.Count == 0)
                        bgEffect.SetActive(true);
                    else if (EmptyTiles.Count != 0 && bgEffect.activeSelf == true)
                        bgEffectActive = true;

                    // With secondGenerate set, dragging resumes unless the passive tutorial holds
                    // it, and the stage flags are cleared. Otherwise the turn ends normally: the
                    // previous button is enabled, and backQuestionMark shows until BackGame sets
                    // BackTutorial to 1.
                    if (secondGenerate == true)
                    {
                        if(!UIManager.instance.gmPassiveTutActive)
                            draggingActive = true;

                        firstGenerate = false;
                        secondGenerate = false;
                        thirdGenerate = false;
                    }
                    else
                    {
                        previousButton.GetComponent<Button>().interactable = true;

                        if (!UIManager.instance.gmPassiveTutActive)
                            draggingActive = true;
                        if (PlayerPrefs.GetInt("BackTutorial") == 0)
                            UIManager.instance.backQuestionMark.SetActive(true);
                    }
                }
                else if (generateCount == 2)
                {
                    if (EmptyTiles.Count == 0)
                        bgEffect.SetActive(true);
                    else if (EmptyTiles.Count != 0 && bgEffect.activeSelf == true)
                        bgEffectActive = true;

                    // With generateCount 2, the second stage runs only while empty tiles remain; a
                    // full board clears the stage flags and hands dragging back instead.
                    if (secondGenerate == true && EmptyTiles.Count!=0)
                    {
                        StopCoroutine(WaitGenerate(0f));
                        StartCoroutine(WaitGenerate(0f));
                    }
                    else if (secondGenerate == true && EmptyTiles.Count == 0)
                    {
                        if(!UIManager.instance.gmPassiveTutActive)
                            draggingActive = true;
                        firstGenerate = false;
                        secondGenerate = false;
                        thirdGenerate = false;
                    }
                    else
                    {
                        previousButton.GetComponent<Button>().interactable = true;

                        if (!UIManager.instance.gmPassiveTutActive)
                            draggingActive = true;
                        if (PlayerPrefs.GetInt("BackTutorial") == 0)
                            UIManager.instance.backQuestionMark.SetActive(true);
                    }
                }
                else 
                {
                    previousButton.GetComponent<Button>().interactable = true;
                    if (!UIManager.instance.gmPassiveTutActive)
                        draggingActive = true;
                    if (PlayerPrefs.GetInt("BackTutorial") == 0)
                        UIManager.instance.backQuestionMark.SetActive(true);
                }
                    
            }
            else if (activeScreen == ScreenTypes.StartGame && newGame == true)
            {
                // New game: WaitGenerate restarts while a second or third stage is pending. After
                // the last stage, newGame clears; if gameOverToMain is set, dragging resumes and
                // the flag is consumed, otherwise LateVideo runs with lateVideo true.
                if(secondGenerate || thirdGenerate)
                {
                    StopCoroutine(WaitGenerate(0f));
                    StartCoroutine(WaitGenerate(0f));
                }
                else
                {
                    newGame = false;
                    if (gameOverToMain)
                    {
                        if (!UIManager.instance.gmPassiveTutActive)
                            draggingActive = true;
                        gameOverToMain = false;
                    }
                    else
                    {
                        lateVideo = true;
                        StopCoroutine(LateVideo());
                        StartCoroutine(LateVideo());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Second half of a normal merge, using mergeRow, mergeColoumn and the WillClearTiles left by
    /// RandomGenerateMerge. It raises the center's Number by one, awards a size bonus, resets the
    /// matched tiles' merge state and rescans the same cell so the raised tile can merge again. The
    /// list is cleared before the rescan because the scan's removal indices assume it starts empty.
    /// </summary>
    public void RandomGenerateLoopSearching()
    {
        AllTiles[mergeRow, mergeColoumn].Number += 1;
        mergeDistance = 0;
        mergeStart = false;
        generate = false;
        mergePosition = new Vector2(0f, 0f);
        // comboCounter counts rounds in this chain; RandomGenerateMerge uses it to pick the sound
        // and for ComboPoints, and resets it when a scan finds nothing.
        comboCounter += 1;


        // Group size n is WillClearTiles.Count + 1, counting the center. From n = 4 the bonus is 5
        // × (n − 3): 4 gives 5, 7 gives 20, 11 gives 40, and any n of 12 or more gives 45. The
        // bonus is added to extraScore and shown on the center through ExtraPoints.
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

        // Clears the selection, distance flags and basePosition that the merge branch set, so the
        // next scan and its animations start from unset flags.
        foreach (Tile tile in WillClearTiles)
        {
            tile.mergeSelected = false;

            tile.distanceOne = false;
            tile.distanceTwo = false;
            tile.distanceThree = false;
            tile.distanceFour = false;
            tile.distanceFive = false;
            tile.distanceSix = false;

            tile.basePosition = new Vector2(0f, 0f);
        }
        WillClearTiles.Clear();
        UpdateEmptyTiles();
        // The rescan waits searchTime, then merges again or settles the whole chain.
        StopCoroutine(RandomGenerateMerge(mergeRow, mergeColoumn));
        StartCoroutine(RandomGenerateMerge(mergeRow, mergeColoumn));

    }

    /// <summary>
    /// Finishes a joker merge. It settles the joker score when any neighbour counted, then takes
    /// one of two branches. Without randomJokerActive, sorting advances: values below 5 call
    /// Merging, and exactly 5 starts the first generation stage after 0.5 s; above 5, nothing
    /// happens. With randomJokerActive, that stage starts at once and the flag is cleared.
    /// </summary>
    public void JokerGenerateLoopSearching()
    {
        if (totalJokerScore != 0)
            JokerScoreCalculation(totalJokerScore, staticJokerCount);

        if (!randomJokerActive)
        {
            sorting += 1;
            if (sorting < 5)
                Merging(sorting);
            else if (sorting == 5)
            {
                firstGenerate = true;
                secondGenerate = false;
                thirdGenerate = false;
                if (jokerMergeActive)
                    jokerMergeActive = false;

                StopCoroutine(WaitGenerate(0.5f));
                StartCoroutine(WaitGenerate(0.5f));
            }
        }
        else
        {
            firstGenerate = true;
            secondGenerate = false;
            thirdGenerate = false;
            if (jokerMergeActive)
                jokerMergeActive = false;

            StopCoroutine(WaitGenerate(0.5f));
            StartCoroutine(WaitGenerate(0.5f));
            randomJokerActive = false;
        }
        

    }

    /// <summary>
    /// Settles a normal merge chain by multiplying the summed merge scores by the number of merges,
    /// then adding the size bonuses. Example: three 4s then three 5s give breakScore 12 + 15 = 27
    /// and comboCount 2, so Score is 54 plus extraScore. Score and GameGold are assigned here, not
    /// added to, and the accumulators are zeroed for the next chain.
    /// </summary>
    void ScoreCalculation()
    {
        GameGold = goldScore;
        Score = breakScore * comboCount + extraScore;
        extraScore = 0;
        goldScore = 0;
        breakScore = 0;
        comboCount = 0;
    }

    /// <summary>
    /// Settles a joker merge. previousScore keeps Score from before it is overwritten, and
    /// jokerCalculated records that this ran. Example: 4 counted neighbours and a group of 3 give
    /// Score 4 + 300 = 304 and GameGold 4 + 15 = 19. Both joker accumulators are then zeroed.
    /// </summary>
    void JokerScoreCalculation(int _totalJokerScore, int numberCount)
    {
        previousScore = Score;
        jokerCalculated = true;
        Score = _totalJokerScore + numberCount * 100;
        GameGold = _totalJokerScore + numberCount * 5;
        totalJokerScore = 0;
        staticJokerCount = 0;
    }

    /// <summary>
    /// Public entry that starts a scan at one cell; a Number of 7 there takes the joker path.
    /// </summary>
    public void JokerMerge(int Row, int Col)
    {
        StopCoroutine(RandomGenerateMerge(Row, Col));
        StartCoroutine(RandomGenerateMerge(Row, Col));
    }

    public void PreviousTurn()
    {
        StopCoroutine(AppearDice());
        StartCoroutine(AppearDice());
    }

    /// <summary>
    /// Restart from the pause panel. It closes the panel and sets Save to 0, so OnApplicationQuit
    /// stops writing the board, then resets by screen. The first tutorial level only resumes
    /// dragging. The second returns to the first with an empty board. Any other screen resets
    /// tiles, Numbers, score, gold and costs, then starts a new game through WaitGenerate after 0.2
    /// s.
    /// </summary>
    public void Restart()
    {
        if (bgEffect.activeSelf)
            bgEffect.SetActive(false);

        UIManager.instance.gmStopActive = false;
        previousButton.GetComponent<Button>().interactable = false;
        // The same "stop" trigger is fired by StopGame when it opens this panel.
        stopPanel.GetComponent<Animator>().SetTrigger("stop");
        PlayerPrefs.SetInt("Save", 0);

        if (activeScreen == ScreenTypes.TutorialLevelFirst)
        {
            draggingActive = true;
            StopCoroutine(SetSibling());
            StartCoroutine(SetSibling());
        }
        else
        {
            if (activeScreen == ScreenTypes.TutorialLevelSecond)
            {
                activeScreen = ScreenTypes.TutorialLevelFirst;
                tutorialObstacle1.SetActive(true);
                tutorialObstacle2.SetActive(false);
                tutorialHand.SetActive(false);

                Score = 0;
                TurnCount = 0;
                GameGold = 0;
                foreach (Tile tile in AllTiles)
                {
                    tile.Number = 0;
                }

                StopCoroutine(TutorialGenerate());
                StartCoroutine(TutorialGenerate());
            }
            else
            {
                draggingActive = false;
                activeScreen = ScreenTypes.StartGame;

                // Every tile's jokerCount returns to 7. UpdateEmptyTiles must run after the tiles
                // are emptied, so EmptyTiles describes the blank board before generation starts.
                for (int i = 0; i < Numbers.Length; i++)
                    Numbers[i] = 0;
                Score = 0;
                TurnCount = 0;
                GameGold = 0;
                NeedJokerGold = 500;
                NeedBackGold = 200;
                previousScore = 0;

                foreach (Tile tile in AllTiles)
                {
                    tile.Number = 0;
                    tile.jokerCount = 7;
                }

                UpdateEmptyTiles();
                PossibilityCounter = 0;
                backTurnActive = false;

                // A Tutorial value of 0 is turned into 1 here, hiding tutorialObjects; a value of
                // 1 needs nothing.
                if (PlayerPrefs.GetInt("Tutorial") == 1)
                {
                }
                else if (PlayerPrefs.GetInt("Tutorial") == 0)
                {
                    tutorialObjects.SetActive(false);
                    PlayerPrefs.SetInt("Tutorial", 1);
                }

                // newGame with only firstGenerate set lets the newGame branch of
                // RandomGenerateMerge run the start-of-game stages.
                newGame = true;
                firstGenerate = true;
                secondGenerate = false;
                thirdGenerate = false;
                StopCoroutine(WaitGenerate(0.2f));
                StartCoroutine(WaitGenerate(0.2f));

            }
            StopCoroutine(SetSibling());
            StartCoroutine(SetSibling());
        }
    }

    /// <summary>
    /// On quit, a nonzero giftGoldValue goes to Gold, but the game-over screen overrides it with
    /// the rounded GameGold. When Save is 1 and AllTiles[0, 0] is set, each tile's Number and
    /// jokerCount are stored. foreach over a 2-D array walks row-major with the last index fastest,
    /// so keys are numbered in that order, and whatever reads them back must use the same order.
    /// </summary>
    void OnApplicationQuit()
    {
        if (giftGoldValue != 0)
            Gold = giftGoldValue;
        if (activeScreen == ScreenTypes.GameOver)
            Gold = Mathf.RoundToInt(GameGold);

        if (PlayerPrefs.GetInt("Save") == 1 && AllTiles[0, 0] != null)
        {
            int count = 0;
            foreach (Tile tile in AllTiles)
            {
                PlayerPrefs.SetInt("JokerCount" + count, tile.jokerCount);
                PlayerPrefs.SetInt("AllTiles" + count, tile.Number);
                count++;
            }
            PlayerPrefs.SetInt("PreviousScore", Score);
            PlayerPrefs.SetInt("PreviousNeedJoker", NeedJokerGold);
            PlayerPrefs.SetInt("PreviousNeedBack", NeedBackGold);
        }
    }


    /// <summary>
    /// Leaves a game or tutorial for the main menu without resetting the board. tutorialFirst and
    /// tutorialSecond are set from activeScreen before it is overwritten, so those checks must stay
    /// ahead of the assignment. LateVideo restarts with lateVideo false.
    /// </summary>
    public void BackToMainMenu()
    {
        UIManager.instance.gmStopActive = false;
        gameToMainMenu = true;
        if (activeScreen == ScreenTypes.TutorialLevelSecond)
        {
            tutorialObstacle2.SetActive(false);
            tutorialHand.SetActive(false);
            tutorialSecond = true;
        }
            
        if(activeScreen == ScreenTypes.TutorialLevelFirst)
            tutorialFirst = true;

        stopPanel.GetComponent<Animator>().SetTrigger("stop");
        activeScreen = ScreenTypes.MainMenu;
        ScreenSwitch(ScreenTypes.MainMenu);
        StopCoroutine(SetSibling());
        StartCoroutine(SetSibling());

        lateVideo = false;
        StopCoroutine(LateVideo());
        StartCoroutine(LateVideo());
    }

    /// <summary>
    /// Leaves the game-over screen. It moves GameGold into Gold, rounded, before zeroing it, resets
    /// the board and Numbers and refreshes the high-score text. It also sets gameOverToMain, which
    /// the newGame branch of RandomGenerateMerge reads to resume dragging instead of running
    /// LateVideo.
    /// </summary>
    public void GameOverToMainMenu()
    {
        Gold = Mathf.RoundToInt(GameGold);

        activeScreen = ScreenTypes.MainMenu;
        ScreenSwitch(ScreenTypes.MainMenu);
        GameGold = 0;
        Score = 0;
        backTurnActive = false;
        foreach (Tile tile in AllTiles)
        {
            tile.Number = 0;
            tile.jokerCount = 7;
        }
        for (int i = 0; i < Numbers.Length; i++)
            Numbers[i] = 0;
        UpdateEmptyTiles();
        UIManager.instance.highscoreText.text = PlayerPrefs.GetInt("HighScore").ToString();
        UIManager.instance.GameOverExit();

        gameOverToMain = true;
        lateVideo = false;
        StopCoroutine(LateVideo());
        StartCoroutine(LateVideo());
    }

    /// <summary>
    /// Starts a new game straight from the game-over screen. Both game panels are made visible and
    /// take raycasts, GameGold is banked into Gold, and the board and Numbers are reset. The first
    /// generation stage starts after 0.2 s, while gameMenuActive is set and dragging is off.
    /// </summary>
    public void GameOverToGameMenu()
    {
        if (!gamePanel.activeSelf)
            gamePanel.SetActive(true);        
        if (!gameUIPanel.activeSelf)
            gameUIPanel.SetActive(true);
        gamePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;

        previousButton.GetComponent<Button>().interactable = false;
        draggingActive = false;
        gameMenuActive = true;
        Gold = Mathf.RoundToInt(GameGold);
        GameGold = 0;
        Score = 0;
        backTurnActive = false;
        UIManager.instance.highscoreText.text = PlayerPrefs.GetInt("HighScore").ToString();

        foreach (Tile tile in AllTiles)
        {
            tile.Number = 0;
            tile.jokerCount = 7;
        }
        for (int i = 0; i < Numbers.Length; i++)
            Numbers[i] = 0;
        UpdateEmptyTiles();
        UIManager.instance.GameOverExit();

        activeScreen = ScreenTypes.StartGame;
        newGame = true;
        firstGenerate = true;
        secondGenerate = false;
        thirdGenerate = false;
        StopCoroutine(WaitGenerate(0.2f));
        StartCoroutine(WaitGenerate(0.2f));
    }

    /// <summary>
    /// Opens the pause panel only while gameUIPanel is at sibling index 1. Moving it to index 2
    /// raises its draw order and makes a repeat press do nothing while it stays there.
    /// </summary>
    public void StopGame()
    {
        if (gameUIPanel.transform.GetSiblingIndex() == 1)
        {
            stopPanel.SetActive(true);
            UIManager.instance.gmStopActive = true;
            gameUIPanel.transform.SetSiblingIndex(2);
            stopPanel.GetComponent<Animator>().SetTrigger("stop");
        }
    }


    /// <summary>
    /// Closes the pause panel with the same trigger that opened it, clears gmStopActive and
    /// restarts SetSibling.
    /// </summary>
    public void StopGameExit()
    {
        UIManager.instance.gmStopActive = false;
        stopPanel.GetComponent<Animator>().SetTrigger("stop");
        StopCoroutine(SetSibling());
        StartCoroutine(SetSibling());
    }

    /// <summary>
    /// Opens the back-turn confirm panel behind the same sibling-index guard as StopGame. The first
    /// time, it hides backQuestionMark and sets BackTutorial to 1, which also keeps the settle
    /// branch of RandomGenerateMerge from showing the mark again.
    /// </summary>
    public void BackGame()
    {
        if (gameUIPanel.transform.GetSiblingIndex() == 1) {
            backPanel.SetActive(true);
            UIManager.instance.gmBackActive = true;
            gameUIPanel.transform.SetSiblingIndex(2);
            backPanel.GetComponent<Animator>().SetTrigger("stop");
            if (PlayerPrefs.GetInt("BackTutorial") == 0)
            {
                UIManager.instance.backQuestionMark.SetActive(false);
                PlayerPrefs.SetInt("BackTutorial", 1);
            }
        }
    }

    /// <summary>
    /// Declining the back turn clears gmBackActive, closes the panel with its own trigger and logs
    /// a "No" event to Google Analytics before restoring sibling order.
    /// </summary>
    public void BackGameNoExit()
    {
        UIManager.instance.gmBackActive = false;
        backPanel.GetComponent<Animator>().SetTrigger("stop");
        GoogleAnalyticsV3.instance.LogEvent("GamePlay", "BackTurn", "No", 0);
        StopCoroutine(SetSibling());
        StartCoroutine(SetSibling());
    }

    /// <summary>
    /// Accepting the back turn disables the previous button, closes the panel and logs a "Yes"
    /// event to Google Analytics.
    /// </summary>
    public void BackGameYesExit()
    {
        previousButton.GetComponent<Button>().interactable = false;
        backPanel.GetComponent<Animator>().SetTrigger("stop");
        GoogleAnalyticsV3.instance.LogEvent("GamePlay", "BackTurn", "Yes", 0);
        StopCoroutine(SetSibling());
        StartCoroutine(SetSibling());
    }

    /// <summary>
    /// Fires the "stop" trigger on the animator of AdvertBckgrnd.
    /// </summary>
    public void AdvertAnim()
    {
        AdvertBckgrnd.GetComponent<Animator>().SetTrigger("stop");
    }

}
