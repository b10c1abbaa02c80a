/*
 * Lets a row or column of seven tile images be dragged as an endless loop that wraps around. Drag
 * compares the scroll content's offset with two thresholds held in shared fields: startVecX and
 * startNegX for rows, startVecY and startNegY for columns. It turns the offset past a threshold
 * into a count of one to five grid steps and passes that count to DragTileSequence. For each step,
 * DragTileSequence moves the image at one end to the other end, rotates the moveImages array,
 * copies tile values into the wrapped tile and moves both thresholds by one grid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

/*Script responsible for Game Management*/
public partial class GameManager : MonoBehaviour
{
	//drags tile sequence
    public void Drag(){

		//if move is horizontal
        if(leftRightMove){
           // left is how far the content has moved past startVecX, and right is how far it has
           // moved below startNegX.
           float oldPosition=scroolTransform.anchoredPosition.x;

            float left = oldPosition - startVecX;

            float right = startNegX - oldPosition;


			//find the mouseaxis len to understand direction of sequence shifting
            float mousePos = Input.GetAxis("Mouse X"); 

            if(mousePos>0){
                // Each band is an open interval, so an offset exactly on a multiple of gridsize,
                // or beyond five grids, shifts nothing this call. For example, with gridsize 100
                // and left 130, the offset falls in the second band and the distance is 2.
                if (left > 0 && left < gridsize)
                {
                    DragTileSequence(1, mousePos);
                }
                else if (left > gridsize && left < gridsize * 2)
                {
                    DragTileSequence(2, mousePos);
                }
                else if (left > gridsize * 2 && left < gridsize * 3)
                {
                    DragTileSequence(3, mousePos);
                } else if ( left > gridsize * 3 && left < gridsize*4)
                {
                    DragTileSequence(4, mousePos);
                }
                else if (left > gridsize * 4 && left < gridsize * 5)
                {
                    DragTileSequence(5, mousePos);
                }
            }

            // Only the sign of the axis reaches DragTileSequence. A zero reading shifts nothing.
            if (mousePos < 0)
            {
                if (right > 0 && right < gridsize)
                {
                    DragTileSequence(1, mousePos);
                }
                else if (right > gridsize && right < gridsize * 2)
                {
                    DragTileSequence(2, mousePos);
                }
                else if (right > 2 * gridsize && right < gridsize * 3)
                {
                    DragTileSequence(3, mousePos);
                }
                else if (right > gridsize * 3 && right < gridsize * 4)
                {
                    DragTileSequence(4, mousePos);
                }
                else if (right > gridsize * 4 && right < gridsize * 5)
                {
                    DragTileSequence(5, mousePos);
                }
            }
        }
		/*if moving vertically*/
        if (downUpMove)
        {
            // This mirrors the horizontal case on the y axis, with its own pair of thresholds.
            float oldPosition = scroolTransform.anchoredPosition.y;

            float up = oldPosition - startVecY;

            float down = startNegY - oldPosition;

            float mousePos = Input.GetAxis("Mouse Y");
			//find direction of sequence shifting 
            if (mousePos > 0)
            {
                if (up > 0 && up < gridsize)
                {
                    DragTileSequence(1,mousePos);
                }
                else if (up > gridsize && up < gridsize * 2)
                {
                    DragTileSequence(2, mousePos);
                }
                else if (up > gridsize * 2 && up < gridsize * 3)
                {
                    DragTileSequence(3, mousePos);
                }
                else if (up > gridsize * 3 && up < gridsize * 4)
                {
                    DragTileSequence(4, mousePos);
                }
                else if (up > gridsize * 4 && up < gridsize * 5)
                {
                    DragTileSequence(5, mousePos);
                }
            }

            if (mousePos < 0)
            {
                if (down > 0 && down < gridsize)
                {
                    DragTileSequence(1, mousePos);

                }
                else if (down > gridsize && down < gridsize * 2)
                {
                    DragTileSequence(2, mousePos);
                }
                else if (down > gridsize * 2 && down < gridsize * 3)
                {
                    DragTileSequence(3, mousePos);
                }
                else if (down > gridsize * 3 && down < gridsize * 4)
                {
                    DragTileSequence(4, mousePos);
                }
                else if (down > gridsize * 4 && down < gridsize * 5)
                {
                    DragTileSequence(5, mousePos);
                }
            }
        }
    }

	//responsible for the sequence to stick to each other while dragging
	private void DragTileSequence(int _distance, float _pointer)
	{
		//in case of horizontal movement
		if (leftRightMove)
		{
			//in inspector,right drag moves sequence to left of grid
			while (_distance > 0 && _pointer > 0)
			{
				// Moving the last image back seven cells places it before the first. This needs
				// moveImages to hold seven tiles plus a spare slot at index 7.
				moveImages[6].rectTransform.anchoredPosition -= new Vector2(7 * gridsize, 0);
				// Rotates the array right by one, using index 7 as scratch. Afterwards old [6] is
				// at index 0 and old [0..5] are at [1..6].
				for (int _i = 6; _i >= 0; _i--)
				{
					moveImages[_i + 1] = moveImages[_i];
					if (_i == 0)
						moveImages[0] = moveImages[7];
				}
				// The wrapped tile takes its jokerCount and Number from the tile now at index 5.
				moveImages[0].GetComponent<Tile>().jokerCount = moveImages[5].GetComponent<Tile>().jokerCount;
				moveImages[0].GetComponent<Tile>().Number = moveImages[5].GetComponent<Tile>().Number;
				// Both thresholds move one grid and stay gridsize apart. Trace with gridsize 100,
				// startVecX 0 and offset 130: distance 2 gives two passes, leaving startVecX 200
				// and startNegX 100. On the next call left is -70, so no further shift happens.
				startVecX = startVecX + gridsize;
				startNegX = startVecX - gridsize;

				_distance--;
			}

			while (_distance > 0 && _pointer < 0)
			{
				// This is the opposite rotation: old [0] jumps seven cells right and ends at index
				// 6, with index 7 as scratch.
				moveImages[0].rectTransform.anchoredPosition += new Vector2(7 * gridsize, 0);
				for (int _i = 0;  _i < 7; _i++)
				{
					if (_i == 0)
						moveImages[7] = moveImages[0];
					moveImages[_i] = moveImages[_i + 1];
				}
				// The wrapped tile copies its values from index 1.
				moveImages[6].GetComponent<Tile>().jokerCount = moveImages[1].GetComponent<Tile>().jokerCount;
				moveImages[6].GetComponent<Tile>().Number = moveImages[1].GetComponent<Tile>().Number;
				// The thresholds step back one grid so the next call measures right from the new
				// position.
				startNegX = startNegX - gridsize;
				startVecX = startNegX + gridsize;
				_distance--;
			}
		}
		/*if sequence moved vertically*/
		else
		{
			// This branch runs whenever leftRightMove is false. For a positive axis it moves the
			// first image down seven cells and rotates left, like the horizontal negative case.
			while (_distance > 0 && _pointer > 0)
			{
				moveImages[0].rectTransform.anchoredPosition -= new Vector2(0, 7 * gridsize);
				for (int _i = 0; _i < 7; _i++)
				{
					if (_i == 0)
						moveImages[7] = moveImages[0];
					moveImages[_i] = moveImages[_i + 1];
				}
				moveImages[6].GetComponent<Tile>().jokerCount = moveImages[1].GetComponent<Tile>().jokerCount;
				moveImages[6].GetComponent<Tile>().Number = moveImages[1].GetComponent<Tile>().Number;
				startVecY = startVecY + gridsize;
				startNegY = startVecY - gridsize;
				_distance--;
			}

			while (_distance > 0 && _pointer < 0)
			{
				// For a negative axis it moves the last image up seven cells and rotates right,
				// copying values from index 5 into index 0.
				moveImages[6].rectTransform.anchoredPosition += new Vector2(0, 7 * gridsize);
				for (int _i = 6; _i >= 0; _i--)
				{
					moveImages[_i + 1] = moveImages[_i];
					if (_i == 0)
						moveImages[0] = moveImages[7];
				}
				moveImages[0].GetComponent<Tile>().jokerCount = moveImages[5].GetComponent<Tile>().jokerCount;
				moveImages[0].GetComponent<Tile>().Number = moveImages[5].GetComponent<Tile>().Number;
				startNegY = startNegY - gridsize;
				startVecY = startNegY + gridsize;
				_distance--;
			}
			
		}
	}
}
