using UnityEngine;

public class MapTester : MonoBehaviour
{
    [Space]
    [Header("Vizualize Map")]
    public GameObject mapContainer;
    public GameObject tilePrefab;
    public GameObject gameMapContainer;
    public GameObject gameTilePrefab;
    public GameObject transformObj;
    private bool gameMapActive;

    public Map map;

    [Header("Map Dimensions")]
    public int mapWidth = 5;
    public int mapHeight = 5;

    public Vector2 tileSize = new Vector2(5f, 5f);

    private float distance = 1.345f;

    //upper-left corner position
    private Vector2 tilePosition = new Vector2(-2.695f, 1.975f);

    void Start()
    {
        map = new Map(); //create a new Map object
        MakeMap();   //build some Tiles for this map
    }

    public void MakeMap()
    {
        map.NewMap(mapWidth, mapHeight); //create a new map with the configured dimensions
        Debug.Log("Created a new" + map.columns + "x" + map.rows + "map"); //log some debug      
        CreateGrid();
        MakeGameMap();
    }

    private void MakeGameMap()
    {
        gameMapActive = true;
        mapWidth = 7;
        mapHeight = 7;
        tilePosition = new Vector2(-4.04f, 3.32f);
        tilePrefab = gameTilePrefab;
        mapContainer = gameMapContainer;
        map = new Map(); //create a new Map object
        map.NewMap(mapWidth, mapHeight); //create a new map with dimensions 7 by 7
        CreateGrid();
    }

    void CreateGrid()
    {
        //keep local copies for convenience
        int tileCount = map.tiles.Length;
        int columns = map.columns;
        int column = 0;
        int row = 0;
        //each tile will be named like Tile0
        GameObject marker;

        //Start at the upper-left corner, create Tiles and move it by x distance
        //Then when we reach end, reset it to 0, and create row till the end
        for (int i = 0; i < tileCount; i++)
        {
            //get the column number of the current square
            column = i % columns;
            
            //now calculate our x and y position
            float xPos = (column * distance) + tilePosition.x;
            float yPos = (-row * distance) + tilePosition.y;
            
            marker = Instantiate(tilePrefab);

            if (gameMapActive)
            {
                marker.GetComponent<TileNumber>().columns = column;
                marker.GetComponent<TileNumber>().row = row;
            }
            
            marker.name = "Tile" + i;
            marker.transform.SetParent(mapContainer.transform);
            marker.transform.position = new Vector3(xPos, yPos, 0f);

            //if we reach the end of a row, increment the row number
            if (column == columns - 1)
            {
                row++;
            }
        }
    }

    private void ClearMapContainer()
    {
        Transform[] children = mapContainer.transform.GetComponentsInChildren<Transform>();
        for (int i = children.Length - 1; i > 0; i--)
            Destroy(children[i].gameObject);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 rayPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            RaycastHit2D hit2d = Physics2D.Raycast(rayPos, Vector2.zero, Mathf.Infinity);

            if (hit2d.collider == null)
                return;
            
            hit2d.transform.SetParent(transformObj.transform);
        }
        else if (Input.GetMouseButton(0))
        {
            float X_input = Input.GetAxis("Mouse X");
            float final_value = X_input / 2.8f;
            transformObj.transform.position += new Vector3(final_value, 0f, 0f);
        }
        else if (Input.GetMouseButtonUp(0))
        {

        }
    }

}
