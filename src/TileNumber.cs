/*
 * Holds the grid row and column set on each game tile.
 */
using UnityEngine;

public class TileNumber : MonoBehaviour {

    public int row;
    public int columns;

}
