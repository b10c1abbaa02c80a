/*
 * Runs the engine-side example scripts in scenes of their own, outside the game. MapTester builds
 * two maps and drags a pressed marker, BgTiles places the tagged background tiles, and
 * AutoGridLayout sizes its cells from a row or column count. Each test steps the engine by hand
 * and feeds the pointer through Input.SetPointer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineJobsTests
{
    /// <summary>
    /// Only x and y are compared, each to three decimal places.
    /// </summary>
    static void AssertAt(float x, float y, Transform t)
    {
        Assert.Equal(x, t.position.x, 3);
        Assert.Equal(y, t.position.y, 3);
    }

    [Fact]
    public void MapTesterBuildsBothMapsAndDragsAPressedMarkerAlongX()
    {
        // Clears the engine state, since this scene is built directly rather than by booting the
        // game.
        StandInEngine.Reset();
        MapTester tester = ExampleScenes.MapTesterScene(5, 5);
        GameObject map = tester.mapContainer, gameMap = tester.gameMapContainer, holder = tester.transformObj;
        Camera camera = Camera.main;
        StandInEngine.Step();

        Assert.Contains("Created a new5x5map", StandInEngine.log);
        Assert.Equal(25, map.transform.childCount);
        AssertAt(-0.005f, 0.63f, map.transform.Find("Tile7"));
        // The game map is 7 by 7, so its 49 markers are numbered row by row. Tile18 is row 18 / 7
        // = 2 and column 18 % 7 = 4.
        Assert.Equal(49, gameMap.transform.childCount);
        Transform tile = gameMap.transform.Find("Tile18");
        Assert.Equal((2, 4), (tile.GetComponent<TileNumber>().row, tile.GetComponent<TileNumber>().columns));
        AssertAt(1.34f, 0.63f, tile);
        AssertAt(4.03f, -4.75f, gameMap.transform.Find("Tile48"));

        // Pressing the marker moves it under the holder; holding and moving 56 px right drags the holder 56 * 0.1 / 2.8 = 2.
        Vector2 screen = camera.WorldToScreenPoint(tile.position);
        // A press at the marker's own screen point is what picks it.
        Input.SetPointer(screen, true);
        StandInEngine.Step();
        Assert.Same(holder.transform, tile.parent);
        // Two steps of 28 px each make the 56 px drag.
        Input.SetPointer(screen + new Vector2(28, 0), true);
        StandInEngine.Step();
        Input.SetPointer(screen + new Vector2(56, 0), true);
        StandInEngine.Step();
        AssertAt(2f, 0f, holder.transform);
        AssertAt(3.34f, 0.63f, tile);
        AssertAt(2.685f, 0.63f, gameMap.transform.Find("Tile19"));

        // A press where no marker is picks nothing.
        Input.SetPointer(new Vector2(360, 1280), false);
        StandInEngine.Step();
        Input.SetPointer(new Vector2(360, 1280), true);
        StandInEngine.Step();
        // The second press picks nothing: the holder keeps only the earlier marker and the game
        // map keeps 48.
        Assert.Equal((1, 48), (holder.transform.childCount, gameMap.transform.childCount));
        Assert.DoesNotContain(StandInEngine.log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BgTilesLaysTheTaggedTilesOutInSnakeOrder()
    {
        TestGame.Boot();
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("BgTile");
        Assert.Equal(25, tiles.Length);
        for (int i = 0; i < 25; i++)
        {
            // Snake order runs even rows left to right and odd rows right to left. For example, i
            // = 7 gives row 1 and column 4 - 2 = 2, so x = -1.895 + 1.9 = 0.005 and y = 1.383 -
            // 0.95 = 0.433.
            int row = i / 5, column = row % 2 == 0 ? i % 5 : 4 - i % 5;
            AssertAt(-1.895f + column * 0.95f, 1.383f - row * 0.95f, tiles[i].transform);
        }
    }

    /// <summary>
    /// Builds a 400x300 grid of 7 cells. Padding is 10 left, 20 right, 30 top and 40 bottom, and
    /// spacing is 5 across and 6 down, which gives the 30 and 70 used in the sums below.
    /// </summary>
    static AutoGridLayout Grid(bool isColumn, int count)
    {
        AutoGridLayout grid = ExampleScenes.AutoGridScene(new Vector2(400, 300), isColumn, count, 7);
        grid.padding = new RectOffset(10, 20, 30, 40);
        grid.spacing = new Vector2(5, 6);
        return grid;
    }

    [Fact]
    public void AutoGridLayoutSizesItsCellsForARowCountOrAColumnCount()
    {
        StandInEngine.Reset();
        // Both grids are created inside one load, and sizes are checked only after the engine has
        // stepped once.
        StandInEngine.BeginLoad();
        AutoGridLayout byRows = Grid(false, 2), byColumns = Grid(true, 2);
        StandInEngine.EndLoad();
        StandInEngine.Step();

        // 7 cells in 2 rows make 4 columns: (400 - 3*5 - 30) / 4 wide, (300 - 6 - 70) / 2 high.
        Assert.Equal(88.75f, byRows.cellSize.x, 3);
        Assert.Equal(112f, byRows.cellSize.y, 3);
        // 7 cells in 2 columns make 4 rows: (400 - 5 - 30) / 2 wide, (300 - 3*6 - 70) / 4 high.
        Assert.Equal(182.5f, byColumns.cellSize.x, 3);
        Assert.Equal(53f, byColumns.cellSize.y, 3);
    }
}
