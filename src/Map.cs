using UnityEngine;

public class Tiles
{
    public int id;
    public Tile[] neighbors = new Tile[4];
}

public class Map
{
    public Tiles[] tiles;
    public int columns;
    public int rows;

    public Map()
    {
    }

    //create a new map with the given dimensions
    public void NewMap(int width, int height)
    {
        columns = width;
        rows = height;
        tiles = new Tiles[columns * rows];
        CreateTiles();
    }

    //create some Tiles[] for the map
    private void CreateTiles()
    {
        int tileCount = tiles.Length;
        for (int i = 0; i < tileCount; i++)
        {
            Tiles tile = new Tiles();
            tile.id = i;
            tiles[i] = tile;
        }
    }
}
