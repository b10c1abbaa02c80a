/*
 * Holds sprite and prefab arrays set in the Inspector and shares them through a static instance
 * assigned in Awake; UIManager picks flag sprites from it by index.
 */
using UnityEngine;

[System.Serializable]
public class TileStyle
{
    public Sprite tileSprite;
}

[System.Serializable]
public class DiceStyle
{
    public Sprite diceSprite;
}

[System.Serializable]
public class Flag
{
    public Sprite flagSprite;
}

public class TileStyleHolder : MonoBehaviour
{
    public static TileStyleHolder instance;

    public TileStyle[] TileStyles;
    
    public DiceStyle[] DiceStyles;

    public Flag[] Flags;

    public GameObject[] explosionFusion;

    private void Awake()
    {
        instance = this;
    }

}
