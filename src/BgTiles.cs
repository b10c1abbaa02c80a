/*
 * Places 25 tagged background tiles on a 5×5 grid at startup in snake order: right along a row,
 * down one, left along the next, down, and so on.
 */
using UnityEngine;

public class BgTiles : MonoBehaviour
{
    
    void Awake()
    {
        // At least 25 objects must carry the BgTile tag or the indexing throws; the array order
        // decides which tile lands in which cell.
        GameObject[] bgTiles = GameObject.FindGameObjectsWithTag("BgTile");
        
        float vectorDistance = 0.95f;
        Vector3 startVector = new Vector3(-1.895f, 1.383f, 0);
        
        for(int i=0; i<25; i++)
        {
            bgTiles[i].transform.position = startVector;
            // Each tile is placed before the step, so case i moves toward tile i+1: row one runs
            // from x -1.895 to 1.905, then case 4 drops y to 0.433 and tile 5 starts the leftward
            // row.
            switch (i)
            {
                        
                case 0 : case 1 : case 2 : case 3 :
                    startVector = new Vector3(startVector.x + vectorDistance, startVector.y, 0);
                    break;
                case 4 : 
                    startVector = new Vector3(startVector.x, startVector.y - vectorDistance, 0);
                    break;
                case 5 : case 6 : case 7 : case 8 :
                    startVector = new Vector3(startVector.x - vectorDistance, startVector.y, 0);
                    break;
                case 9 : 
                    startVector = new Vector3(startVector.x, startVector.y - vectorDistance, 0);
                    break;
                case 10 : case 11 : case 12 : case 13 :
                    startVector = new Vector3(startVector.x + vectorDistance, startVector.y, 0);
                    break;
                case 14 : 
                    startVector = new Vector3(startVector.x, startVector.y - vectorDistance, 0);
                    break;
                case 15 : case 16 : case 17 : case 18 :
                    startVector = new Vector3(startVector.x - vectorDistance, startVector.y, 0);
                    break;
                case 19 : 
                    startVector = new Vector3(startVector.x, startVector.y - vectorDistance, 0);
                    break;
                // Index 24 needs no step because no tile follows it; the last row sits at y =
                // 1.383 - 4×0.95 = -2.417.
                case 20 : case 21 : case 22 : case 23 :
                    startVector = new Vector3(startVector.x + vectorDistance, startVector.y, 0);
                    break;
            }
        }
    }
}
