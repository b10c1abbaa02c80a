using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Commits a finished drag of the seven-tile strip in moveImages by _distance cells. The sign
    /// of _positionVec picks the direction, and the strip is snapped to that offset. Each tile's
    /// column index (left-right move) or row index (up-down move) is shifted and wrapped into 0 to
    /// 6. Every branch switches dragging off and sets startGame.
    /// </summary>
    void PointerUpTileSequence(int _distance, float _positionVec) {
        if (leftRightMove) {
            if (_positionVec > 0) {
                draggingActive = false;
                // A positive vector on the horizontal axis snaps the strip right and raises column
                // indices. For example, column 5 moved 3 gives 8 % 7 = 1.
                scroolTransform.anchoredPosition = new Vector2(gridsize * _distance, 0);
                startGame = true;

                for (int i = 0; i < 7; i++) {
                    moveImages[i].GetComponent<Tile>().indCol += _distance;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                }
            }
            else {
                draggingActive = false;
                scroolTransform.anchoredPosition = new Vector2(-gridsize * _distance, 0);
                startGame = true;
                // C#'s % keeps the sign of the left operand, so a leftward shift needs the +7
                // correction. For example, column 1 moved 3 gives -2 % 7 = -2, which becomes 5.
                for (int i = 0; i < 7; i++) {
                    moveImages[i].GetComponent<Tile>().indCol -= _distance;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                    if (moveImages[i].GetComponent<Tile>().indCol < 0) {
                        moveImages[i].GetComponent<Tile>().indCol += 7;
                    }
                }
            }
        }
        else if (downUpMove) {
            // On the vertical axis a negative vector snaps the strip to a negative y offset and
            // increases row indices, so row numbers grow in the negative-y direction.
            if (_positionVec < 0) {
                draggingActive = false;
                scroolTransform.anchoredPosition = new Vector2(0, -gridsize * _distance);
                startGame = true;
                for (int i = 0; i < 7; i++) {
                    moveImages[i].GetComponent<Tile>().indRow += _distance;
                    moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                }
            }
            else {
                draggingActive = false;
                scroolTransform.anchoredPosition = new Vector2(0, gridsize * _distance);
                startGame = true;
                // This mirrors the leftward case for rows. For example, row 0 moved 2 gives -2,
                // which wraps to 5.
                for (int i = 0; i < 7; i++) {
                    moveImages[i].GetComponent<Tile>().indRow -= _distance;
                    moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                    if (moveImages[i].GetComponent<Tile>().indRow < 0) {
                        moveImages[i].GetComponent<Tile>().indRow += 7;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the base flags and EmptyTiles from the current indices. Any tile in the outer ring
    /// (row or column 0 or 6) becomes non-base and is emptied, so only the 5x5 interior counts as
    /// board. Flags stay stale until this runs after an index change.
    /// </summary>
    void UpdateSortingTiles() {
        EmptyTiles.Clear();
        foreach (Tile t in AllTiles) {
            // For example, a tile whose column just wrapped from 5 to 6 fails indCol > 5 and loses
            // its number here.
            if (t.indRow < 1 || t.indCol < 1 || t.indCol > 5 || t.indRow > 5) {
                t.baseTile = false;
                t.Number = 0;
            }
            else {
                t.baseTile = true;
            }

            // This test runs after the flag update, so an interior tile with Number 0 is listed as
            // empty in the same pass.
            if (t.baseTile && t.Number == 0) {
                EmptyTiles.Add(t);
            }
        }
    }
    /// <summary>
    /// Recounts without touching the base flags, so it relies on baseTile already being correct. It
    /// clears EmptyTiles and Numbers, lists every empty base tile, and tallies base tiles into
    /// Numbers[Number - 1]. Only values 1 to 7 are tallied; 0 and 8 add nothing.
    /// </summary>
    public void UpdateEmptyTiles() {
        EmptyTiles.Clear();
        for (int i = 0; i < Numbers.Length; i++) {
            Numbers[i] = 0;
        }

        foreach (Tile t in AllTiles) {
            if (t.Number == 0 && t.baseTile) {
                EmptyTiles.Add(t);
            }

            // For example, two base tiles holding 7 leave Numbers[6] at 2, and the spawn roll in
            // HorizontalSearching reads that slot.
            if (t.baseTile) {
                if (t.Number == 1) {
                    Numbers[0]++;
                }
                else if (t.Number == 2) {
                    Numbers[1]++;
                }
                else if (t.Number == 3) {
                    Numbers[2]++;
                }
                else if (t.Number == 4) {
                    Numbers[3]++;
                }
                else if (t.Number == 5) {
                    Numbers[4]++;
                }
                else if (t.Number == 6) {
                    Numbers[5]++;
                }
                else if (t.Number == 7) {
                    Numbers[6]++;
                }
            }
        }
    }
    /// <summary>
    /// Starts the match search for SelectedTiles[index] at its current row and column. The axis of
    /// the last move picks the scan: an up-down move uses HorizontalSearching and a left-right move
    /// uses VerticalSearching. If neither flag is set, nothing starts.
    /// </summary>
    void Merging(int index) {
        if (downUpMove) {
            StopCoroutine(HorizontalSearching(SelectedTiles[index].indRow, SelectedTiles[index].indCol));
            StartCoroutine(HorizontalSearching(SelectedTiles[index].indRow, SelectedTiles[index].indCol));
        }
        else if (leftRightMove) {
            StopCoroutine(VerticalSearching(SelectedTiles[index].indRow, SelectedTiles[index].indCol));
            StartCoroutine(VerticalSearching(SelectedTiles[index].indRow, SelectedTiles[index].indCol));
        }
    }
    /// <summary>
    /// Coroutine that waits searchTime seconds, then gathers the tiles matching the Number at (Row,
    /// Col) into WillClearTiles and takes one of three exits. With no match it advances to the next
    /// selected tile or ends the turn; a Number 7 center absorbs its neighbours; any other match
    /// starts a normal merge. A center holding 0 or 8 skips the scan and takes the no-match exit,
    /// provided WillClearTiles was empty on entry.
    /// </summary>
    IEnumerator HorizontalSearching(int Row, int Col) {
        yield return new WaitForSeconds(searchTime);
        if (AllTiles[Row, Col].Number != 0 && AllTiles[Row, Col].Number != 8) {

            // WillClearTiles keeps a fixed order: the horizontalCount row matches come first, then
            // vertical matches interleaved with their sideways branches (verticalCount plus
            // breakCount). The RemoveAt and RemoveRange indices below depend on this layout.
            int horizontalCount = 0;
            int verticalCount = 0;
            int breakCount = 0;
            int breakHorizontalCount = 0;
            // right, left, up and down are shared fields meaning a direction's run is still
            // unbroken, so they are reset before each scan uses them.
            right = true;
            left = true;
            up = true;
            down = true;
            int k = 0;
            // Walks outward up to five steps on both sides of the center in its row. k trails i by
            // one, so each tile is compared with its inner neighbour; because every earlier link
            // matched, a match means the tile equals the center. Ring tiles are non-base, so a run
            // stops at column 0 or 6 at the latest.
            for (int i = 1; i < 6; i++) {
                if (Col + i < 7) {
                    if (AllTiles[Row, Col + k].Number == AllTiles[Row, Col + i].Number && right && AllTiles[Row, Col + i].Number != 0 && AllTiles[Row, Col + i].baseTile) {
                        right = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col + i]);
                    }
                    else {
                        right = false;
                        // A single match cannot form a line of three with the center, so once the
                        // other side has stopped it is dropped from index 0. For example, a center
                        // 4 with one 4 to its right and a mismatch on its left gives
                        // horizontalCount 1, and that tile is removed.
                        if (horizontalCount < 2 && !left && WillClearTiles.Contains(AllTiles[Row, Col + 1])) {
                            WillClearTiles.RemoveAt(0);
                            horizontalCount = 0;
                        }
                    }
                }
                if (Col - i >= 0) {
                    if (AllTiles[Row, Col - k].Number == AllTiles[Row, Col - i].Number && left && AllTiles[Row, Col - i].Number != 0 && AllTiles[Row, Col - i].baseTile) {
                        left = true;
                        horizontalCount++;
                        WillClearTiles.Add(AllTiles[Row, Col - i]);
                    }
                    else {
                        left = false;
                        // Applies the same pruning to a lone match on the left. Index 0 holds it
                        // because it is the only entry this row scan added.
                        if (horizontalCount < 2 && !right && WillClearTiles.Contains(AllTiles[Row, Col - 1])) {
                            WillClearTiles.RemoveAt(0);
                            horizontalCount = 0;
                        }
                    }
                }
                k++;
            }
            // Starts the vertical scan. up and down keep their values from the start of the
            // method, while right and left are reset for reuse by the sideways branches.
            k = 0;
            int t = 0;
            right = true;
            left = true;
            breakHorizontalCount = 0;
            // For each matching tile above or below the center, the inner j loop also scans that
            // tile's row sideways. This collects a row of matches that crosses the vertical run
            // into the same merge.
            for (int i = 1; i < 6; i++) {
                if (Row - i >= 0) {
                    if (AllTiles[Row - k, Col].Number == AllTiles[Row - i, Col].Number && up && AllTiles[Row - i, Col].baseTile && AllTiles[Row - i, Col].Number != 0) {
                        up = true;
                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row - i, Col]);
                        t = 0;
                        left = true;
                        right = true;
                        breakHorizontalCount = 0;
                        // t trails j the way k trails i. breakHorizontalCount counts this branch
                        // only, while breakCount totals all branches for the index arithmetic.
                        for (int j = 1; j < 6; j++) {
                            if (Row - i >= 0 && Col + j < 7) {
                                if (AllTiles[Row - i, Col + t].Number == AllTiles[Row - i, Col + j].Number && right && AllTiles[Row - i, Col + j].baseTile && AllTiles[Row - i, Col + j].Number != 0) {
                                    right = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - i, Col + j]);
                                }
                                else {
                                    right = false;
                                    // A branch with a single match is pruned at index
                                    // horizontalCount + verticalCount + breakCount - 1. For
                                    // example, 2 row matches, 1 vertical tile and 1 branch tile
                                    // give index 3, which is the branch tile just added.
                                    if (breakHorizontalCount < 2 && !left && WillClearTiles.Contains(AllTiles[Row - i, Col + 1])) {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            if (Row - i >= 0 && Col - j >= 0) {
                                if (AllTiles[Row - i, Col - t].Number == AllTiles[Row - i, Col - j].Number && left && AllTiles[Row - i, Col - j].baseTile && AllTiles[Row - i, Col - j].Number != 0) {
                                    left = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row - i, Col - j]);
                                }
                                else {
                                    left = false;
                                    if (breakHorizontalCount < 2 && !right && WillClearTiles.Contains(AllTiles[Row - i, Col - 1])) {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            t++;

                        }
                    }
                    else {
                        up = false;
                        // A vertical run of one tile is discarded together with every branch tile
                        // gathered from it. RemoveRange starts right after the horizontal entries.
                        // For example, horizontalCount 2 and one upper tile with one branch give
                        // RemoveRange(2, 2).
                        if (verticalCount < 2 && !down && WillClearTiles.Contains(AllTiles[Row - 1, Col])) {
                            WillClearTiles.RemoveRange(horizontalCount, verticalCount + breakCount);
                            verticalCount = 0;
                        }
                    }

                }
                if (Row + i < 7) {
                    // This is the downward mirror of the upward scan, with the same branch rows
                    // and pruning.
                    if (AllTiles[Row + k, Col].Number == AllTiles[Row + i, Col].Number && down && AllTiles[Row + i, Col].baseTile && AllTiles[Row + i, Col].Number != 0) {
                        down = true;
                        verticalCount++;
                        WillClearTiles.Add(AllTiles[Row + i, Col]);
                        t = 0;
                        left = true;
                        right = true;
                        breakHorizontalCount = 0;
                        for (int j = 1; j < 6; j++) {
                            if (Row + i < 7 && Col + j < 7) {
                                if (AllTiles[Row + i, Col + t].Number == AllTiles[Row + i, Col + j].Number && right && AllTiles[Row + i, Col + j].baseTile && AllTiles[Row + i, Col + j].Number != 0) {
                                    right = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + i, Col + j]);
                                }
                                else {
                                    right = false;
                                    if (breakHorizontalCount < 2 && !left && WillClearTiles.Contains(AllTiles[Row + i, Col + 1])) {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            if (Row + i < 7 && Col - j >= 0) {
                                if (AllTiles[Row + i, Col - t].Number == AllTiles[Row + i, Col - j].Number && left && AllTiles[Row + i, Col - j].baseTile && AllTiles[Row + i, Col - j].Number != 0) {
                                    left = true;
                                    breakCount++;
                                    breakHorizontalCount++;
                                    WillClearTiles.Add(AllTiles[Row + i, Col - j]);
                                }
                                else {
                                    left = false;
                                    if (breakHorizontalCount < 2 && !right && WillClearTiles.Contains(AllTiles[Row + i, Col - 1])) {
                                        WillClearTiles.RemoveAt(horizontalCount + verticalCount + breakCount - 1);
                                        breakCount--;
                                    }
                                }
                            }
                            t++;

                        }
                    }
                    else {
                        down = false;
                        if (verticalCount < 2 && !up && WillClearTiles.Contains(AllTiles[Row + 1, Col])) {
                            WillClearTiles.RemoveRange(horizontalCount, verticalCount + breakCount);
                            verticalCount = 0;
                        }
                    }
                }
                k++;
            }

        }

        // On a no-match result the tile at (Row, Col) is marked merged, so the SelectedTiles
        // checks below treat it as finished.
        if (WillClearTiles.Count == 0) {
            AllTiles[Row, Col].merged = true;

            // A tile upgraded by an earlier merge waits in ReturnTiles. It is re-searched only
            // when no unmerged selected tile still holds this Number, so same-numbered selected
            // tiles get their own search first. This check indexes SelectedTiles 0 to 4, so five
            // entries are required.
            if (ReturnTiles.Count != 0) {
                if ((AllTiles[Row, Col].Number != SelectedTiles[0].Number || SelectedTiles[0].merged) && (AllTiles[Row, Col].Number != SelectedTiles[1].Number || SelectedTiles[1].merged) && (AllTiles[Row, Col].Number != SelectedTiles[2].Number || SelectedTiles[2].merged) && (AllTiles[Row, Col].Number != SelectedTiles[3].Number || SelectedTiles[3].merged) && (AllTiles[Row, Col].Number != SelectedTiles[4].Number || SelectedTiles[4].merged)) {
                    UpdateEmptyTiles();
                    // The re-search replaces the normal advance, and yield break leaves sorting
                    // unchanged until that search finishes.
                    StopCoroutine(HorizontalSearching(ReturnTiles[0].indRow, ReturnTiles[0].indCol));
                    StartCoroutine(HorizontalSearching(ReturnTiles[0].indRow, ReturnTiles[0].indCol));
                    ReturnTiles[0].merged = true;
                    ReturnTiles.RemoveAt(0);
                    sameNumber = 0;
                    yield break;
                }
            }

            // sorting indexes SelectedTiles: values 1 to 4 search the next tile, and 5 runs the
            // end-of-turn block once.
            sorting++;
            if (sorting < 5) {
                Merging(sorting);
            }
            else if (sorting == 5) {
                // At the end of the turn, the two ring tiles of this column (rows 6 and 0) are
                // hidden.
                Tile lastTile = AllTiles[6, Col];
                lastTile.gameObject.SetActive(false);
                Tile firstTile = AllTiles[0, Col];
                firstTile.gameObject.SetActive(false);

                // A combo bonus needs at least two chained merges this turn. comboCounter is
                // zeroed afterwards either way.
                if (comboCounter >= 2) {
                    StopCoroutine(ComboPoints(comboCounter));
                    StartCoroutine(ComboPoints(comboCounter));
                }
                comboCounter = 0;

                // Runs the countdown on base tiles. A passive Number 7 tile loses one jokerCount
                // per turn, and any base tile whose count reaches 0 goes up one number and
                // restarts at 7. For example, count 1 becomes 0, so a 7 turns into 8, which the
                // search skips.
                foreach (Tile t in AllTiles) {
                    if (t.baseTile) {
                        if (t.Number == 7 && t.jokerPassiveStart) {
                            t.jokerCount--;
                            t.Number = 7;
                        }
                        if (t.jokerCount == 0) {
                            t.Number++;
                            t.jokerCount = 7;
                        }
                    }
                }
                // previousScore keeps the score from before this turn unless jokerCalculated shows
                // it was already set. ScoreCalculation runs only when breakScore gathered points,
                // and jokerCalculated is cleared either way.
                if (breakScore != 0) {
                    if (!jokerCalculated) {
                        previousScore = Score;
                    }
                    ScoreCalculation();
                }
                else if (breakScore == 0 && !jokerCalculated) {
                    previousScore = Score;
                }
                if (jokerCalculated) {
                    jokerCalculated = false;
                }

                UpdateEmptyTiles();
                // New tiles spawn only on the StartGame screen and only when an empty cell exists.
                // Requiring StartGame already rules out both tutorial screens.
                if (EmptyTiles.Count != 0 && activeScreen != ScreenTypes.TutorialLevelFirst
                 && activeScreen != ScreenTypes.TutorialLevelSecond && activeScreen == ScreenTypes.StartGame) {
                    int firstValue;
                    int secondValue;
                    // Random.Range with int arguments excludes the maximum, so randomValue is 1 to
                    // 100. With any 7 on the board, 10 rolls in 100 spawn one tile and 90 spawn
                    // two; otherwise the split is 50/50. For example, a roll of 37 with a 7
                    // present gives 2.
                    int randomValue = Random.Range(1, 100 + 1);

                    if (Numbers[6] != 0) {
                        firstValue = 10;
                        secondValue = 90;
                    }
                    else {
                        firstValue = 50;
                        secondValue = 50;
                    }


                    if (randomValue <= firstValue) {
                        generateCount = 1;
                    }
                    else if (firstValue < randomValue && randomValue <= firstValue + secondValue) {
                        generateCount = 2;
                    }
                    else {
                        generateCount = 2;
                    }
                    firstGenerate = true;
                    secondGenerate = false;
                    thirdGenerate = false;
                    // After a joker absorb the spawn waits half a second, and jokerMergeActive is
                    // cleared once the spawn is scheduled.
                    if (jokerMergeActive) {
                        StopCoroutine(WaitGenerate(.5f));
                        StartCoroutine(WaitGenerate(.5f));
                        jokerMergeActive = false;
                    }
                    else {
                        StopCoroutine(WaitGenerate(0f));
                        StartCoroutine(WaitGenerate(0f));
                    }

                }
                else if (EmptyTiles.Count != 0 && activeScreen == ScreenTypes.TutorialLevelFirst) {
                    ScreenSwitch(ScreenTypes.TutorialLevelSecond);
                }
                else if (EmptyTiles.Count == 0 && !jokerMergeActive) {
                    draggingActive = false;
                    StopCoroutine(LateGameOver());
                    StartCoroutine(LateGameOver());
                }
                else if (EmptyTiles.Count == 0 && jokerMergeActive) {
                    firstGenerate = true;
                    secondGenerate = false;
                    thirdGenerate = false;
                    jokerMergeActive = false;
                    StopCoroutine(WaitGenerate(1.2f));
                    StartCoroutine(WaitGenerate(1.2f));
                }

                // The last move's axis is saved before both flags are cleared. Clearing them also
                // makes Merging do nothing until a new move sets one.
                previousLeftRight = leftRightMove;
                previousUpDown = downUpMove;

                downUpMove = false;
                leftRightMove = false;
                sameNumber = 0;

                // Clearing merged readies the selected tiles for the next turn's checks.
                foreach (Tile t in SelectedTiles) {
                    t.merged = false;
                }
            }
        }
        else if (WillClearTiles.Count != 0) {
            // Joker
            if (AllTiles[Row, Col].Number == 7) {
                
                // A Number 7 center with matches takes the joker path. FuseUp is flagged only
                // while achievement 34 is not yet completed.
                if (!GameServiceController.instance.achCompleted[34])
                {
                    FuseUp = 1;
                }
                // The center joins the group so its own neighbours are absorbed too. Marking every
                // group tile as jokerTile first stops the neighbour scan from claiming a member of
                // the group.
                WillClearTiles.Add(AllTiles[Row, Col]);
                foreach (Tile t in WillClearTiles) {
                    t.jokerTile = true;
                }
                foreach (Tile t in WillClearTiles) {

                    // Each group tile claims its four orthogonal neighbours that are base,
                    // non-empty and unclaimed. A claimed tile is flagged at once, so a neighbour
                    // shared by two group tiles goes only to the first, and jokerRow/jokerCol
                    // record which tile claimed it. Scanned matches are base tiles at indices 1 to
                    // 5, so their ±1 lookups stay within 0 to 6.
                    if (AllTiles[t.indRow + 1, t.indCol].baseTile && !AllTiles[t.indRow + 1, t.indCol].jokerTile && AllTiles[t.indRow + 1, t.indCol].Number != 0) {
                        WillClearJokers.Add(AllTiles[t.indRow + 1, t.indCol]);
                        AllTiles[t.indRow + 1, t.indCol].jokerTile = true;
                        AllTiles[t.indRow + 1, t.indCol].jokerRow = t.indRow;
                        AllTiles[t.indRow + 1, t.indCol].jokerCol = t.indCol;
                        // totalJokerScore grows by one for each claimed neighbour whose Number is
                        // not 8.
                        if (AllTiles[t.indRow + 1, t.indCol].Number != 8 && AllTiles[t.indRow + 1, t.indCol].Number != 0) {
                            totalJokerScore += 1;
                        }

                    }

                    if (AllTiles[t.indRow - 1, t.indCol].baseTile && !AllTiles[t.indRow - 1, t.indCol].jokerTile && AllTiles[t.indRow - 1, t.indCol].Number != 0) {
                        WillClearJokers.Add(AllTiles[t.indRow - 1, t.indCol]);
                        AllTiles[t.indRow - 1, t.indCol].jokerTile = true;
                        AllTiles[t.indRow - 1, t.indCol].jokerRow = t.indRow;
                        AllTiles[t.indRow - 1, t.indCol].jokerCol = t.indCol;
                        if (AllTiles[t.indRow - 1, t.indCol].Number != 8 && AllTiles[t.indRow - 1, t.indCol].Number != 0) {
                            totalJokerScore += 1;
                        }
                    }

                    if (AllTiles[t.indRow, t.indCol + 1].baseTile && !AllTiles[t.indRow, t.indCol + 1].jokerTile && AllTiles[t.indRow, t.indCol + 1].Number != 0) {
                        WillClearJokers.Add(AllTiles[t.indRow, t.indCol + 1]);
                        AllTiles[t.indRow, t.indCol + 1].jokerTile = true;
                        AllTiles[t.indRow, t.indCol + 1].jokerRow = t.indRow;
                        AllTiles[t.indRow, t.indCol + 1].jokerCol = t.indCol;
                        if (AllTiles[t.indRow, t.indCol + 1].Number != 8 && AllTiles[t.indRow, t.indCol + 1].Number != 0) {
                            totalJokerScore += 1;
                        }
                    }

                    if (AllTiles[t.indRow, t.indCol - 1].baseTile && !AllTiles[t.indRow, t.indCol - 1].jokerTile && AllTiles[t.indRow, t.indCol - 1].Number != 0) {
                        WillClearJokers.Add(AllTiles[t.indRow, t.indCol - 1]);
                        AllTiles[t.indRow, t.indCol - 1].jokerTile = true;
                        AllTiles[t.indRow, t.indCol - 1].jokerRow = t.indRow;
                        AllTiles[t.indRow, t.indCol - 1].jokerCol = t.indCol;
                        if (AllTiles[t.indRow, t.indCol - 1].Number != 8 && AllTiles[t.indRow, t.indCol - 1].Number != 0) {
                            totalJokerScore += 1;
                        }
                    }

                }
                PossibilityCounter = 1;
              
        
                
                // mergeJokerCount and staticJokerCount both start at the group size, including the
                // center. For example, a 7 center with two matched 7s gives 3.
                jokerMergeActive = true;
                mergeJokerCount = WillClearTiles.Count;
                staticJokerCount = WillClearTiles.Count;
                // Each claimed neighbour stores its position before its joker move starts. When
                // achActive is set, the neighbour's Number sets the matching MergeOne to MergeSix
                // flag, but only while that achievement is still open.
                foreach (Tile t in WillClearJokers) {
                    t.baseMergePosition = t.tileTransform.anchoredPosition;
                    StopCoroutine(t.JokerTranslateActive());
                    StartCoroutine(t.JokerTranslateActive());
                    if (achActive)
                    {
                        if (t.Number == 1 && !GameServiceController.instance.achCompleted[4])
                        {
                            MergeOne = 1;
                        }

                        else if (t.Number == 2 && !GameServiceController.instance.achCompleted[9])
                        {
                            MergeTwo = 1;
                        }

                        else if (t.Number == 3 && !GameServiceController.instance.achCompleted[14])
                        {
                            MergeThree = 1;
                        }

                        else if (t.Number == 4 && !GameServiceController.instance.achCompleted[19])
                        {
                            MergeFour = 1;
                        }

                        else if (t.Number == 5 && !GameServiceController.instance.achCompleted[24])
                        {
                            MergeFive = 1;
                        }

                        else if (t.Number == 6 && !GameServiceController.instance.achCompleted[29])
                        {
                            MergeSix = 1;
                        }
                    }
                }
                // SetAsLastSibling draws each group tile above its siblings while MergeJokers
                // runs. jokerTile is cleared on the group but stays set on the claimed neighbours.
                foreach (Tile t in WillClearTiles)
                {
                    t.transform.SetAsLastSibling();
                        StopCoroutine(t.MergeJokers());
                    StartCoroutine(t.MergeJokers());
                    t.jokerTile = false;
                }
                SoundManager.instance.PlaySingle(7);
                // Both lists are emptied here, and this path does not advance sorting.
                WillClearTiles.Clear();
                WillClearJokers.Clear();
            }
            // Others
            else {

                // Starts a normal merge. mergeRow, mergeColoumn and mergePosition record the
                // center that HorizontalLoopSearching later upgrades.
                int distance = 0;
                mergeDistance = 0;
                comboCount++;
                mergePosition = AllTiles[Row, Col].tileTransform.anchoredPosition;

                mergeRow = Row;
                mergeColoumn = Col;
                // When achActive is set, the center's and each matched tile's Number (1 to 6) set
                // the matching MergeOne to MergeSix flag, without the completion checks used on
                // the joker path.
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
                foreach (Tile t in WillClearTiles) {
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
                    // The Manhattan distance from each matched tile to the center sorts it into
                    // the distanceOne to distanceSix flags and counters, and mergeDistance keeps
                    // the largest. For example, center (3,3) and tile (2,5) give 1 + 2 = 3.
                    distance = Mathf.Abs(t.indRow - AllTiles[Row, Col].indRow) + Mathf.Abs(t.indCol - AllTiles[Row, Col].indCol);

                    if (distance == 1) {
                        mergeDistanceOne++;
                        t.distanceOne = true;
                    }
                    else if (distance == 2) {
                        mergeDistanceTwo++;
                        t.distanceTwo = true;
                    }
                    else if (distance == 3) {
                        mergeDistanceThree++;
                        t.distanceThree = true;
                    }
                    else if (distance == 4) {
                        mergeDistanceFour++;
                        t.distanceFour = true;
                    }
                    else if (distance == 5) {
                        mergeDistanceFive++;
                        t.distanceFive = true;
                    }
                    else if (distance == 6) {
                        mergeDistanceSix++;
                        t.distanceSix = true;
                    }
                    if (distance > mergeDistance) {
                        mergeDistance = distance;
                    }
                    t.mergeSelected = true;
                    t.PlayCoreMergedAnimation();
                }

                AllTiles[Row, Col].coreMerged = true;
                AllTiles[Row, Col].PlayCoreMergedAnimation();

                // The first merge of a turn with exactly three tiles plays sound 4; larger or
                // chained merges play sound 5.
                if (comboCounter < 1) {
                    if (WillClearTiles.Count + 1 == 3) {
                        SoundManager.instance.PlaySingle(4);
                    }
                    else {
                        SoundManager.instance.PlaySingle(5);
                    }
                }
                else {
                    SoundManager.instance.PlaySingle(5);
                }

                // Points are the center's Number times the merge size. For example, three 4s add
                // 12 to breakScore and 3 to goldScore.
                breakScore += AllTiles[Row, Col].Number * (WillClearTiles.Count + 1);
                goldScore += WillClearTiles.Count + 1;
                // sameNumber counts centers pushed onto ReturnTiles. WillClearTiles is left filled
                // here; HorizontalLoopSearching reads its count and clears it, so it must run
                // before another search appends to the list.
                sameNumber++;

                AllTiles[Row, Col].merged = true;
                ReturnTiles.Add(AllTiles[Row, Col]);

            }
        }
    }
    /// <summary>
    /// Completes a normal merge started in HorizontalSearching. It raises the Number at (mergeRow,
    /// mergeColoumn) by one, resets the per-merge animation fields on the matched tiles, adds the
    /// size bonus and clears WillClearTiles. It then either re-searches a ReturnTiles entry or
    /// advances sorting.
    /// </summary>
    public void HorizontalLoopSearching() {
        comboCounter++;

        // jokerPassiveStart is cleared for the upgraded tile unless it held 7 before the
        // increment.
        if (AllTiles[mergeRow, mergeColoumn].Number != 7) {
            AllTiles[mergeRow, mergeColoumn].jokerPassiveStart = false;
        }
        AllTiles[mergeRow, mergeColoumn].Number = AllTiles[mergeRow, mergeColoumn].Number + 1;

        mergeStart = false;
        mergeDistance = 0;
        mergePosition = new Vector2(0, 0);
        foreach (Tile t in WillClearTiles) {
            t.mergeSelected = false;
            t.distanceOne = false;
            t.distanceTwo = false;
            t.distanceThree = false;
            t.distanceFour = false;
            t.distanceFive = false;
            t.distanceSix = false;
            t.basePosition = new Vector2(0, 0);

        }

        // The bonus is 5 × (size − 3) for sizes 4 to 11 and 45 for anything larger, where size
        // includes the center. For example, 4 tiles give 5 and 6 tiles give 15.
        if (WillClearTiles.Count + 1 >= 4) {
            if (WillClearTiles.Count + 1 == 4) {
                extraScore += 5;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(5);

            }
            else if (WillClearTiles.Count + 1 == 5) {
                extraScore += 10;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(10);
            }
            else if (WillClearTiles.Count + 1 == 6) {
                extraScore += 15;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(15);
            }
            else if (WillClearTiles.Count + 1 == 7) {
                extraScore += 20;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(20);
            }
            else if (WillClearTiles.Count + 1 == 8) {
                extraScore += 25;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(25);
            }
            else if (WillClearTiles.Count + 1 == 9) {
                extraScore += 30;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(30);
            }
            else if (WillClearTiles.Count + 1 == 10) {
                extraScore += 35;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(35);
            }
            else if (WillClearTiles.Count + 1 == 11) {
                extraScore += 40;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(40);
            }
            else {
                extraScore += 45;
                AllTiles[mergeRow, mergeColoumn].ExtraPoints(45);
            }
        }

        WillClearTiles.Clear();
        if (ReturnTiles.Count != 0) {
            // Number - 1 is the value before the upgrade, and the re-search waits until no
            // unmerged selected tile still holds it. sameNumber - 1 indexes ReturnTiles, so
            // sameNumber must be between 1 and ReturnTiles.Count.
            if ((AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[0].Number || SelectedTiles[0].merged) && (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[1].Number || SelectedTiles[1].merged) && (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[2].Number || SelectedTiles[2].merged) && (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[3].Number || SelectedTiles[3].merged) && (AllTiles[mergeRow, mergeColoumn].Number - 1 != SelectedTiles[4].Number || SelectedTiles[4].merged)) {
                UpdateEmptyTiles();
                StopCoroutine(HorizontalSearching(ReturnTiles[sameNumber - 1].indRow, ReturnTiles[sameNumber - 1].indCol));
                StartCoroutine(HorizontalSearching(ReturnTiles[sameNumber - 1].indRow, ReturnTiles[sameNumber - 1].indCol));
                ReturnTiles[sameNumber - 1].merged = true;
                ReturnTiles.RemoveAt(sameNumber - 1);
                sameNumber--;
                return;

            }
        }

        // This is the same advance as in HorizontalSearching. At 5, this path only resets
        // sameNumber and the merged flags, recounts and schedules generation; it skips the
        // scoring, countdown and game-over checks done there.
        sorting++;
        if (sorting < 5) {
            Merging(sorting);
        }
        else if (sorting == 5) {
            sameNumber = 0;
            foreach (Tile t in SelectedTiles) {
                t.merged = false;
            }
            UpdateEmptyTiles();
            StopCoroutine(WaitGenerate(0f));
            StartCoroutine(WaitGenerate(0f));

        }

    }
}
