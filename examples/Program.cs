// Examples for the engine parts that no scene of the game holds: MapTester and AutoGridLayout. Each
// builds what the part's fields need on the stand-in engine, runs frames and prints what it did.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        StandInEngine.Reset();
        if (args.Length == 4 && args[0] == "maptester" && int.TryParse(args[1], out int width) && int.TryParse(args[2], out int height)
            && width > 0 && height > 0 && float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float drag))
            MapTesterExample(width, height, drag);
        else if (args.Length == 6 && args[0] == "autogrid" && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float w)
            && float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float h) && (args[3] == "rows" || args[3] == "columns")
            && int.TryParse(args[4], out int count) && int.TryParse(args[5], out int cells))
            AutoGridExample(new Vector2(w, h), args[3] == "columns", count, cells);
        else
        {
            Console.Error.WriteLine("usage: examples maptester WIDTH HEIGHT DRAG_PIXELS | autogrid WIDTH HEIGHT rows|columns COUNT CELLS");
            return 2;
        }
        return 0;
    }

    static void MapTesterExample(int width, int height, float drag)
    {
        MapTester tester = ExampleScenes.MapTesterScene(width, height);
        GameObject map = tester.mapContainer, gameMap = tester.gameMapContainer, holder = tester.transformObj;
        Camera camera = Camera.main;
        StandInEngine.Step();
        foreach (string line in StandInEngine.log) Console.WriteLine("log: " + line);
        foreach (Transform container in new[] { map.transform, gameMap.transform })
            Console.WriteLine(container.name + ": " + container.childCount + " markers, first " + Marker(container.GetChild(0))
                + ", last " + Marker(container.GetChild(container.childCount - 1)));

        // Press the game map's middle marker, move the pointer DRAG_PIXELS along x while holding it, let go.
        Transform picked = gameMap.transform.Find("Tile24");
        Vector2 screen = camera.WorldToScreenPoint(picked.position);
        Input.SetPointer(screen, true);
        StandInEngine.Step();
        Input.SetPointer(screen + new Vector2(drag, 0), true);
        StandInEngine.Step();
        Input.SetPointer(screen + new Vector2(drag, 0), false);
        StandInEngine.Step();
        Console.WriteLine("after the drag: " + picked.name + " at " + At(picked.position) + " under " + picked.parent.name + ", Holder at " + At(holder.transform.position));
    }

    static string Marker(Transform t)
    {
        TileNumber number = t.GetComponent<TileNumber>();
        return t.name + " at " + At(t.position) + (number != null ? " row " + number.row + " column " + number.columns : "");
    }

    static string At(Vector2 p) { return "(" + p.x.ToString("0.###", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.###", CultureInfo.InvariantCulture) + ")"; }

    static void AutoGridExample(Vector2 size, bool isColumn, int count, int cells)
    {
        StandInEngine.BeginLoad();
        // Spacing and padding stay 0.
        AutoGridLayout grid = ExampleScenes.AutoGridScene(size, isColumn, count, cells);
        StandInEngine.EndLoad();
        StandInEngine.Step();
        Console.WriteLine("cellSize: " + At(grid.cellSize));
    }
}

/// <summary>What each part's fields need, built on the stand-in engine; the examples and the tests build the parts here.</summary>
public static class ExampleScenes
{
    /// <summary>A loaded scene of a main camera, MapTester's two prefabs, its containers and holder, for a WIDTHxHEIGHT map.</summary>
    public static MapTester MapTesterScene(int width, int height)
    {
        StandInEngine.BeginLoad();
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>();
        // The prefabs are assets, not scene objects: kept far outside the camera's view.
        var marker = new GameObject("Marker");
        var gameTile = new GameObject("GameTile", typeof(TileNumber), typeof(BoxCollider2D));
        marker.transform.position = gameTile.transform.position = new Vector3(100, 100, 0);
        MapTester tester = new GameObject("MapTester").AddComponent<MapTester>();
        tester.mapContainer = new GameObject("Map");
        tester.tilePrefab = marker;
        tester.gameMapContainer = new GameObject("GameMap");
        tester.gameTilePrefab = gameTile;
        tester.transformObj = new GameObject("Holder");
        tester.mapWidth = width;
        tester.mapHeight = height;
        StandInEngine.EndLoad();
        return tester;
    }

    /// <summary>An AutoGridLayout of this size with a row or column count and CELLS children (call while loading).</summary>
    public static AutoGridLayout AutoGridScene(Vector2 size, bool isColumn, int count, int cells)
    {
        AutoGridLayout grid = new GameObject("Grid", typeof(RectTransform)).AddComponent<AutoGridLayout>();
        grid.rectTransform.sizeDelta = size;
        // The serialized settings, as the inspector holds them.
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(AutoGridLayout).GetField("m_IsColumn", flags).SetValue(grid, isColumn);
        typeof(AutoGridLayout).GetField(isColumn ? "m_Column" : "m_Row", flags).SetValue(grid, count);
        for (int i = 0; i < cells; i++)
            new GameObject("Cell" + i, typeof(RectTransform)).transform.SetParent(grid.transform);
        return grid;
    }
}
