/*
 * Finishes a drag of one row or column of tiles when the pointer is released: it locks the scroll
 * view, reads how far the scrolled content moved and snaps that offset to a whole number of cells.
 * Small moves snap back to the origin; moves of one to four cells or six to nine cells go to
 * PointerUpTileSequence with the step count; moves of about five cells shift the moved tiles'
 * indices around a ring of seven in place. Other offsets restore a fixed layout of the dragged
 * line. After the snapping, the moved images go back under the game field and the content offset
 * is zeroed. A pending game start is then finalised, or the tutorial hand is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Runs once per release and branches on leftRightMove, then downUpMove, so only one axis is
    /// snapped per call. Each snapping branch clears startGame and both move flags and sets
    /// draggingActive again, so the finishing block at the end runs only when startGame is still
    /// true after the branch taken, for example when neither move flag was set.
    /// </summary>
    public void PointerUp()
    {        
        // Scrolling stays off until something else turns it on again, so later pointer movement
        // cannot move the content while the snap and the index updates run.
        tileScroll.horizontal = false;
        tileScroll.vertical = false;

        // Puts the four start thresholds back to half a cell on each side of zero, so the next
        // drag starts from a centred, symmetric state whichever branch follows.
        startVecX = gridsize / 2f;
        startNegX = -gridsize / 2f;
        startVecY = gridsize / 2f;
        startNegY = -gridsize / 2f;


        // The horizontal branch only runs on the game screen and the second tutorial level. Every
        // band below is gridsize/2 wide and maps the offset to the nearest whole cell count. With
        // gridsize 100, posX 130 lies in [100, 150) and gives step 1, and posX 260 lies in [250,
        // 300) and gives step 3.
        if (leftRightMove && (activeScreen == ScreenTypes.StartGame || activeScreen == ScreenTypes.TutorialLevelSecond))
        {
            // Only the x component matters here because the drag was locked to the horizontal
            // axis.
            var posX = scroolTransform.anchoredPosition.x;

            // A drag of less than half a cell to the right is treated as no move. The content goes
            // back to the origin and the grid is left as it was.
            if (posX < (gridsize / 2f) && posX >= 0)
            {
                scroolTransform.anchoredPosition = new Vector2(0, 0);

                startGame = false;

                draggingActive = true;
                leftRightMove = false;
                downUpMove = false;
                // Indices 0 and 6 are the outer border of the 7×7 grid, and only 1 to 5 form the
                // visible 5×5 area. Border tiles get Number 0 and are deactivated here, and
                // activeSelf is checked first so SetActive is only called on tiles that are still
                // active.
                foreach (var tile in AllTiles)
                {
                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {
                        tile.Number = 0;

                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }



            }
            else if (posX < (gridsize) && posX >= (gridsize / 2) && activeScreen == ScreenTypes.StartGame)
            {
                // Offsets from half a cell up to one and a half cells both round to one cell.
                // Bands that test activeScreen == StartGame are skipped on the tutorial screen and
                // fall through to the final else.
                PointerUpTileSequence(1, posX);
            }
            else if (posX < (gridsize * 3f / 2f) && posX >= (gridsize) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(1, posX);

            }
            else if (posX < (gridsize * 2f) && posX >= (gridsize * 3f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(2, posX);

            }
            else if (posX < (gridsize * 5f / 2f) && posX >= (gridsize * 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(2, posX);
            }
            else if (posX < (gridsize * 3f) && posX >= (gridsize * 5f / 2f))
            {
                // This band, and the next one, have no screen check, so a three-cell move to the
                // right is also snapped on the second tutorial level.
                PointerUpTileSequence(3, posX);
            }
            else if (posX < (gridsize * 7f / 2f) && posX >= (gridsize * 3f))
            {
                PointerUpTileSequence(3, posX);
            }
            else if (posX < (gridsize * 4f) && posX >= (gridsize * 7f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(4, posX);
            }
            else if (posX < (gridsize * 9f / 2f) && posX >= (gridsize * 4f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(4, posX);
            }
            else if (posX < (gridsize * 5f) && posX >= (gridsize * 9f / 2f))
            {

                // A move of about five cells is not given to PointerUpTileSequence. The content
                // snaps to exactly five cells, and the dragged tiles get new indices here.
                scroolTransform.anchoredPosition = new Vector2(gridsize * 5, 0);
                for (int i = 0; i < 7; i++)
                {
                    // Adding 5 and taking the remainder by 7 shifts each moved tile five places
                    // along a ring of seven columns. indCol 3 becomes 8 % 7 = 1, indCol 6 becomes
                    // 4 and indCol 2 becomes 0, a hidden border slot. No negative check is needed
                    // because the sum is never below 5 for a non-negative index.
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol + 5;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                }

                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                // UpdateSortingTiles runs after the indices change, so it sees the new column
                // order.
                UpdateSortingTiles();
                // AllTiles is written again from each tile's own indRow and indCol, so every slot
                // the shifted tiles now claim points to them. FindObjectsOfType without arguments
                // returns only active objects, so only tiles that are still active are written.
                foreach (var tile in FindObjectsOfType<Tile>())
                {
                    AllTiles[tile.indRow, tile.indCol] = tile;
                    
                    // Unlike the small-move branches, this pass only hides border tiles and does
                    // not reset their Number.
                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {
                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }
                // Dragging is allowed again only after the grid array and visibility are
                // consistent.
                draggingActive = true;
            }
            else if (posX < (gridsize * 11f / 2f) && posX >= (gridsize * 5f))
            {

                // This is the upper half of the five-cell zone, [5, 5.5) cells. It does exactly
                // the same work as the branch above, so both halves give the same five-place
                // shift.
                scroolTransform.anchoredPosition = new Vector2(gridsize * 5, 0);
                for (int i = 0; i < 7; i++)
                {
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol + 5;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                }

                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                UpdateSortingTiles();
                foreach (var tile in FindObjectsOfType<Tile>())
                {
                    AllTiles[tile.indRow, tile.indCol] = tile;

                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {
                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }

                draggingActive = true;
            }
            else if (posX < (gridsize * 6f) && posX >= (gridsize * 11f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                // Six to nine cells, on either side of the origin, go to the same helper with the
                // rounded count. The helper also gets the raw offset.
                PointerUpTileSequence(6, posX);
            }
            else if (posX < (gridsize * 13f / 2f) && posX >= (gridsize * 6f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(6, posX);
            }
            else if (posX < (gridsize * 7f) && posX >= (gridsize * 13f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(7, posX);
            }
            else if (posX < (gridsize * 15f / 2f) && posX >= (gridsize * 7f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(7, posX);
            }
            else if (posX < (gridsize * 8f) && posX >= (gridsize * 15f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(8, posX);
            }
            else if (posX < (gridsize * 17f / 2f) && posX >= (gridsize * 8f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(8, posX);
            }
            else if (posX < (gridsize * 9f) && posX >= (gridsize * 17f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                // The last right-hand band ends at nine cells. Any larger offset matches nothing
                // and reaches the final else.
                PointerUpTileSequence(9, posX);
            }
            else if (posX < 0 && posX > (-gridsize / 2f))
            {

                // The mirror of the near-zero case for a short drag to the left. The bound is
                // strict, so an offset of exactly -gridsize/2 matches neither this band nor the
                // next and reaches the final else.
                scroolTransform.anchoredPosition = new Vector2(0, 0);

                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                draggingActive = true;
                foreach (var tile in AllTiles)
                {
                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {
                        tile.Number = 0;

                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }

            }
            else if (posX < (-gridsize / 2f) && posX >= (-gridsize) && activeScreen == ScreenTypes.StartGame)
            {
                // Left-hand bands mirror the right-hand ones with the same rounding, and the
                // helper still gets the negative raw offset. With gridsize 100, posX -130 gives
                // step 1.
                PointerUpTileSequence(1, posX);
            }
            else if (posX < (-gridsize) && posX >= (-gridsize * 3f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(1, posX);
            }

            else if (posX < (-gridsize * 3f / 2f) && posX >= (-gridsize * 2f))
            {
                // Two-cell moves to the left have no screen check, unlike two-cell moves to the
                // right, so they are also snapped on the tutorial screen.
                PointerUpTileSequence(2, posX);
            }
            else if (posX < (-gridsize * 2) && posX >= (-gridsize * 5f / 2f))
            {
                PointerUpTileSequence(2, posX);
            }
            else if (posX < (-gridsize * 5f / 2f) && posX >= (-gridsize * 3f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(3, posX);
            }
            else if (posX < (-gridsize * 3) && posX >= (-gridsize * 7f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(3, posX);
            }
            else if (posX < (-gridsize * 7f / 2f) && posX >= (-gridsize * 4f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(4, posX);
            }
            else if (posX < (-gridsize * 4) && posX >= (-gridsize * 9f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(4, posX);
            }
            else if (posX < (-gridsize * 9f / 2f) && posX >= (-gridsize * 5f))
            {
                // A move of about five cells to the left snaps the content to -5 cells and shifts
                // the moved tiles the opposite way.
                scroolTransform.anchoredPosition = new Vector2(-gridsize * 5, 0f);
                for (int i = 0; i < 7; i++)
                {
                    // Subtracting 5 can go below zero, and the C# % operator keeps the sign of the
                    // dividend, so 7 is added back. indCol 3 becomes -2, stays -2 after % 7 and
                    // ends as 5. indCol 6 becomes 1.
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol - 5;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                    if (moveImages[i].GetComponent<Tile>().indCol < 0)
                        moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol + 7;
                }

                // Here UpdateSortingTiles runs before the flags are cleared, but still after the
                // index shift it depends on.
                UpdateSortingTiles();
                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                foreach (var tile in FindObjectsOfType<Tile>())
                {
                    AllTiles[tile.indRow, tile.indCol] = tile;

                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {                           
                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }

                draggingActive = true;
               
            }
            else if (posX < (-gridsize * 5) && posX >= (-gridsize * 11f / 2f))
            {

                // The lower half of the left five-cell zone, [-5.5, -5) cells, is handled the same
                // way as the branch above.
                scroolTransform.anchoredPosition = new Vector2(-gridsize * 5, 0f);
                for (int i = 0; i < 7; i++)
                {
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol - 5;
                    moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol % 7;
                    if (moveImages[i].GetComponent<Tile>().indCol < 0)
                        moveImages[i].GetComponent<Tile>().indCol = moveImages[i].GetComponent<Tile>().indCol + 7;
                }

                UpdateSortingTiles();
                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                foreach (var tile in FindObjectsOfType<Tile>())
                {
                    AllTiles[tile.indRow, tile.indCol] = tile;

                    if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                    {
                        if (tile.gameObject.activeSelf)
                        {
                            tile.gameObject.SetActive(false);
                        }
                    }

                }
                draggingActive = true;
            }
            else if (posX < (-gridsize * 11f / 2f) && posX >= (-gridsize * 6f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(6, posX);
            }
            else if (posX < (-gridsize * 6f) && posX >= (-gridsize * 13f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(6, posX);
            }
            else if (posX < (-gridsize * 13f / 2f) && posX >= (-gridsize * 7f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(7, posX);
            }
            else if (posX < (-gridsize * 7f) && posX >= (-gridsize * 15f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(7, posX);
            }
            else if (posX < (-gridsize * 15f / 2f) && posX >= (-gridsize * 8f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(8, posX);
            }
            else if (posX < (-gridsize * 8f) && posX >= (-gridsize * 17f / 2f) && activeScreen == ScreenTypes.StartGame)
            {
                PointerUpTileSequence(8, posX);
            }

            else if (posX < (-gridsize * 17f / 2f) && posX >= (-gridsize * 9f) && activeScreen == ScreenTypes.StartGame)
            {
                // Left-hand moves beyond nine cells, and gated bands on the tutorial screen, fall
                // through to the else below.
                PointerUpTileSequence(9, posX);
            }

            else
            {
                // This is the fallback for any offset no band accepted. The content is centred and
                // row 3 is rebuilt instead of being snapped.
                scroolTransform.anchoredPosition = new Vector2(0f, 0f);

                startGame = false;
                leftRightMove = false;
                downUpMove = false;
                // Row 3 gets a fixed set of numbers in all seven columns. Only this row is
                // touched, whichever row was being dragged.
                AllTiles[3, 0].Number = 0;
                AllTiles[3, 1].Number = 0;
                AllTiles[3, 2].Number = 0;
                AllTiles[3, 3].Number = 2;
                AllTiles[3, 4].Number = 3;
                AllTiles[3, 5].Number = 3;
                AllTiles[3, 6].Number = 0;
                // The seven tiles are placed at fixed positions 121.2857 units apart along x, all
                // at y -426.5, with column 3 at x 426.5. That restores the row's resting layout
                // directly, without going through the scroll content.
                AllTiles[3, 0].GetComponent<RectTransform>().anchoredPosition = new Vector2(62.64285f, -426.5f);
                AllTiles[3, 1].GetComponent<RectTransform>().anchoredPosition = new Vector2(183.9286f, -426.5f);
                AllTiles[3, 2].GetComponent<RectTransform>().anchoredPosition = new Vector2(305.2143f, -426.5f);
                AllTiles[3, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -426.5f);
                AllTiles[3, 4].GetComponent<RectTransform>().anchoredPosition = new Vector2(547.7856f, -426.5f);
                AllTiles[3, 5].GetComponent<RectTransform>().anchoredPosition = new Vector2(669.0714f, -426.5f);
                AllTiles[3, 6].GetComponent<RectTransform>().anchoredPosition = new Vector2(790.3571f, -426.5f);

                draggingActive = true;
            }


        }
        else if (downUpMove)
        {
            // Vertical snapping runs on the game screen and on the enum's zero value (the literal
            // 0 converts to any enum). The bands mirror the horizontal ones but use the y offset.
            if (activeScreen == ScreenTypes.StartGame || activeScreen == 0)
            {
                // Rows are laid out downward with falling y. Because of that, a positive posY is
                // handled below by subtracting 5 from indRow, while a positive posX added 5 to
                // indCol.
                var posY = scroolTransform.anchoredPosition.y;
                // A drag of less than half a cell upward snaps back with no index change, and
                // border tiles are zeroed and hidden as in the horizontal case.
                if (posY < (gridsize / 2f) && posY >= 0)
                {
                    scroolTransform.anchoredPosition = new Vector2(0, 0);

                    startGame = false;

                    draggingActive = true;
                    leftRightMove = false;
                    downUpMove = false;
                    foreach (var tile in AllTiles)
                    {
                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            tile.Number = 0;

                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }
                    

                }
                else if (posY < (gridsize) && posY >= (gridsize / 2) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(1, posY);
                }
                else if (posY < (gridsize * 3f / 2f) && posY >= (gridsize) && activeScreen == ScreenTypes.StartGame)
                {
                    

                    PointerUpTileSequence(1, posY);

                }
                else if (posY < (gridsize * 2f) && posY >= (gridsize * 3f / 2f))
                {                   
                    // Two-cell upward moves have no screen check, so they are also snapped on
                    // screen 0. Three-cell and four-cell upward moves require the game screen.
                    PointerUpTileSequence(2, posY);

                }
                else if (posY < (gridsize * 5f / 2f) && posY >= (gridsize * 2f))
                {                    
                    PointerUpTileSequence(2, posY);
                }
                else if (posY < (gridsize * 3f) && posY >= (gridsize * 5f / 2f) && activeScreen == ScreenTypes.StartGame)
                {

                    PointerUpTileSequence(3, posY);
                }
                else if (posY < (gridsize * 7f / 2f) && posY >= (gridsize * 3f) && activeScreen == ScreenTypes.StartGame)
                {                 
                    PointerUpTileSequence(3, posY);
                }
                else if (posY < (gridsize * 4f) && posY >= (gridsize * 7f / 2f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(4, posY);
                }
                else if (posY < (gridsize * 9f / 2f) && posY >= (gridsize * 4f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(4, posY);
                }
                else if (posY < (gridsize * 5f) && posY >= (gridsize * 9f / 2f))
                {
                    // An upward move of about five cells snaps the content to +5 cells and rotates
                    // the moved tiles' rows.
                    scroolTransform.anchoredPosition = new Vector2(0f, gridsize * 5);

                    for (int i = 0; i < 7; i++)
                    {
                        // The subtraction can go negative, so after % 7 the value 7 is added back.
                        // indRow 3 becomes -2 and then 5, and indRow 6 becomes 1.
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow - 5;
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                        if (moveImages[i].GetComponent<Tile>().indRow < 0)
                            moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow + 7;
                    }



                    // Sorting is refreshed before AllTiles is rebuilt from the tiles' new rows.
                    UpdateSortingTiles();

                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    foreach (var tile in FindObjectsOfType<Tile>())
                    {
                        AllTiles[tile.indRow, tile.indCol] = tile;

                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }

                    draggingActive = true;


                }
                else if (posY < (gridsize * 11f / 2f) && posY >= (gridsize * 5f))
                {
                    // The upper half of the five-cell zone, [5, 5.5) cells, repeats the branch
                    // above so that both halves shift the same way.
                    scroolTransform.anchoredPosition = new Vector2(0f, gridsize * 5);

                    for (int i = 0; i < 7; i++)
                    {
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow - 5;
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                        if (moveImages[i].GetComponent<Tile>().indRow < 0)
                            moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow + 7;
                    }

                    UpdateSortingTiles();
                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    foreach (var tile in FindObjectsOfType<Tile>())
                    {
                        AllTiles[tile.indRow, tile.indCol] = tile;

                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }

                    draggingActive = true;
                }
                else if (posY < (gridsize * 6f) && posY >= (gridsize * 11f / 2f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(6, posY);
                }
                else if (posY < (gridsize * 13f / 2f) && posY >= (gridsize * 6f) && activeScreen == ScreenTypes.StartGame)
                {                    
                    PointerUpTileSequence(6, posY);
                }
                else if (posY < (gridsize * 7f) && posY >= (gridsize * 13f / 2f) && activeScreen == ScreenTypes.StartGame)
                {                   
                    PointerUpTileSequence(7, posY);
                }
                else if (posY < (gridsize * 15f / 2f) && posY >= (gridsize * 7f) && activeScreen == ScreenTypes.StartGame)
                {                   
                    PointerUpTileSequence(7, posY);
                }
                else if (posY < (gridsize * 8f) && posY >= (gridsize * 15f / 2f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(8, posY);
                }
                else if (posY < (gridsize * 17f / 2f) && posY >= (gridsize * 8f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(8, posY);
                }
                else if (posY < (gridsize * 9f) && posY >= (gridsize * 17f / 2f) && activeScreen == ScreenTypes.StartGame)
                {                 

                    PointerUpTileSequence(9, posY);
                }

                else if (posY < 0 && posY > (-gridsize / 2f))
                {
                    scroolTransform.anchoredPosition = new Vector2(0f, 0f);

                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    draggingActive = true;
                    foreach (var tile in AllTiles)
                    {
                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            tile.Number = 0;

                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }

                }
                else if (posY < (-gridsize / 2f) && posY >= (-gridsize) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(1, posY);
                }
                else if (posY < (-gridsize) && posY >= (-gridsize * 3f / 2f) && activeScreen == ScreenTypes.StartGame)
                {

                    PointerUpTileSequence(1, posY);

                }

                else if (posY < (-gridsize * 3f / 2f) && posY >= (-gridsize * 2f) && activeScreen == ScreenTypes.StartGame)
                {
                    PointerUpTileSequence(2, posY);
                }
                else if (posY < (-gridsize * 2f) && posY >= (-gridsize * 5f / 2f) && activeScreen == ScreenTypes.StartGame)
                {

                    PointerUpTileSequence(2, posY);
                }
                else if (posY < (-gridsize * 5f / 2f) && posY >= (-gridsize * 3f))
                {
                    
                    // Three-cell downward moves have no screen check, so screen 0 snaps them too.
                    PointerUpTileSequence(3, posY);
                }
                else if (posY < (-gridsize * 3f) && posY >= (-gridsize * 7f / 2f))
                {
                   
                    PointerUpTileSequence(3, posY);
                }
                else if (posY < (-gridsize * 7f / 2f) && posY >= (-gridsize * 4f) && activeScreen == ScreenTypes.StartGame)
                {

                    PointerUpTileSequence(4, posY);
                }
                else if (posY < (-gridsize * 4f) && posY >= (-gridsize * 9f / 2f) && activeScreen == ScreenTypes.StartGame)
                {
                   
                    PointerUpTileSequence(4, posY);
                }
                else if (posY < (-gridsize * 9f / 2f) && posY >= (-gridsize * 5f))
                {
                    // A downward move of about five cells snaps to -5 cells and rotates rows the
                    // other way.
                    scroolTransform.anchoredPosition = new Vector2(0f, -gridsize * 5);
                    for (int i = 0; i < 7; i++)
                    {
                        // Adding 5 and taking the remainder by 7 needs no negative fix for a
                        // non-negative indRow. indRow 3 becomes 1, and indRow 1 becomes 6, a
                        // hidden border slot.
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow + 5;
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                    }
                   
                    UpdateSortingTiles();
                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    foreach (var tile in FindObjectsOfType<Tile>())
                    {
                        AllTiles[tile.indRow, tile.indCol] = tile;

                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }

                    draggingActive = true;
                }
                else if (posY < (-gridsize * 5f) && posY >= (-gridsize * 11f / 2f))
                {
                    // The lower half of the downward five-cell zone repeats the branch above.
                    scroolTransform.anchoredPosition = new Vector2(0f, -gridsize * 5);
                    for (int i = 0; i < 7; i++)
                    {
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow + 5;
                        moveImages[i].GetComponent<Tile>().indRow = moveImages[i].GetComponent<Tile>().indRow % 7;
                    }

                    UpdateSortingTiles();
                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    foreach (var tile in FindObjectsOfType<Tile>())
                    {
                        AllTiles[tile.indRow, tile.indCol] = tile;

                        if (tile.indRow < 1 || tile.indCol < 1 || tile.indCol > 5 || tile.indRow > 5)
                        {
                            if (tile.gameObject.activeSelf)
                            {
                                tile.gameObject.SetActive(false);
                            }
                        }

                    }
                    draggingActive = true;


                }
                else if (posY < (-gridsize * 11f / 2f) && posY >= (-gridsize * 6f) && activeScreen == ScreenTypes.StartGame)
                {                  
                    PointerUpTileSequence(6, posY);
                }
                else if (posY < (-gridsize * 6f) && posY >= (-gridsize * 13f / 2f) && activeScreen == ScreenTypes.StartGame)
                {                   
                    PointerUpTileSequence(6, posY);
                }
                else if (posY < (-gridsize * 13f / 2f) && posY >= (-gridsize * 7f) && activeScreen == ScreenTypes.StartGame)
                {                   

                    PointerUpTileSequence(7, posY);
                }
                else if (posY < (-gridsize * 7f) && posY >= (-gridsize * 15f / 2f) && activeScreen == ScreenTypes.StartGame)
                {                    
                    PointerUpTileSequence(7, posY);
                }
                else if (posY < (-gridsize * 15f / 2f) && posY >= (-gridsize * 8f) && activeScreen == ScreenTypes.StartGame)
                {                 
                    PointerUpTileSequence(8, posY);
                }
                else if (posY < (-gridsize * 8f) && posY >= (-gridsize * 17f / 2f) && activeScreen == ScreenTypes.StartGame)
                {                    
                    PointerUpTileSequence(8, posY);
                }
                else if (posY < (-gridsize * 17f / 2f) && posY >= (-gridsize * 9f) && activeScreen == ScreenTypes.StartGame)
                {
                  
                    PointerUpTileSequence(9, posY);
                }
                else
                {
                    // This is the vertical fallback. It centres the content and rebuilds column 3
                    // instead of row 3.
                    scroolTransform.anchoredPosition = new Vector2(0f, 0f);
                    startGame = false;
                    leftRightMove = false;
                    downUpMove = false;
                    // Column 3 gets fixed numbers in all seven rows, with a single non-zero value
                    // in row 5.
                    AllTiles[0, 3].Number = 0;
                    AllTiles[1, 3].Number = 0;
                    AllTiles[2, 3].Number = 0;
                    AllTiles[3, 3].Number = 0;
                    AllTiles[4, 3].Number = 0;
                    AllTiles[5, 3].Number = 1;
                    AllTiles[6, 3].Number = 0;
                    // The same spacing as the horizontal fallback is used, with x fixed at 426.5
                    // and y falling by 121.2857 per row, because rows go downward.
                    AllTiles[0, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -62.64285f);
                    AllTiles[1, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -183.9286f);
                    AllTiles[2, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -305.2143f);
                    AllTiles[3, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -426.5f);
                    AllTiles[4, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -547.7856f);
                    AllTiles[5, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -669.0714f);
                    AllTiles[6, 3].GetComponent<RectTransform>().anchoredPosition = new Vector2(426.5f, -790.3571f);
                    draggingActive = true;
                }
            }

        }
        // Every non-null moved image goes back under the game field with its world position kept.
        // This runs before the content offset is reset below, so a snapped position is not lost by
        // the reparenting.
        for (int i = 0; i < 7; i++)
        {
            if (moveImages[i] != null)
                moveImages[i].transform.SetParent(gameField.transform, true);
        }

        // The content is zeroed on every release, including after a snap to ±5 cells, so each drag
        // starts from the origin.
        scroolTransform.anchoredPosition = new Vector2(0f, 0f);
        // This block completes a pending game start: the joker state is cleared, the gold baseline
        // is recorded and the turn counters restart at 1.
        if (startGame)
        {
            jokerActive = false;
            previousGold = GameGold;
            TurnCount = 1;
            preTurnCount = TurnCount;
            // A Save flag is only written once the Tutorial preference is stored as 1.
            if (PlayerPrefs.GetInt("Tutorial") == 1)
                PlayerPrefs.SetInt("Save", 1);

            // AllTiles is rebuilt from the active tiles' own indices before any sorting or merging
            // reads it. Tiles with Number 7 are also marked with jokerPassiveStart.
            foreach (var tile in FindObjectsOfType<Tile>())
            {
                AllTiles[tile.indRow, tile.indCol] = tile;
                if (tile.Number == 7)
                {
                    tile.jokerPassiveStart = true;
                }
            }

            // SelectedAndSortingTiles and UpdateSortingTiles run before sorting is cleared and
            // Merging(0) is called. startGame is cleared first so this block runs only once.
            SelectedAndSortingTiles();
            UpdateSortingTiles();
            sorting = 0;
            startGame = false;
            Merging(0);
            // backTurnActive is set only after the initial merge has run.
            backTurnActive = true;
        }
        else if (activeScreen == 0)
        {
            // The zero-value screen, with no game start pending, shows the tutorial hand again
            // after the release.
            tutorialHand.SetActive(true);
        }
        else if (activeScreen == ScreenTypes.TutorialLevelSecond)
        {
            // On the second tutorial level the hand is shown and its Animator gets the transition
            // trigger.
            tutorialHand.SetActive(true);
            tutorialHand.GetComponent<Animator>().SetTrigger("transition");
        }
    }
}
