/*
 * Captures the main camera into render textures and turns the pixels into UI sprites for menu
 * backdrops and a board snapshot. BlurSaveScreen renders once into blurCameraTexture and reads the
 * frame back. It assigns a sprite to the Image chosen by index, then returns the camera to the
 * screen with BlurBehind off and blurObj hidden. The game-over index also chains into
 * TileSaveScreen, whose crop layout ResetTileScreen undoes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BlurEffect : MonoBehaviour
{ 
    /// <summary>
    /// Set in Awake and never cleared; the last BlurEffect to wake is the one reached.
    /// </summary>
    public static BlurEffect instance = null;

    private Texture2D _sourceImage;

    private int _sourceWidth;
    private int _sourceHeight;
    private int _windowSize;

    public Image blurStopMenuImg;
    public Image blurBackMenuImg;
    public Image blurSettingMenuImg;
    public Image languagesMenuImg;
    public Image purchaseMenuImg;
    public Image freeMenuImg;
    public Image gameOverImg;
    public Image fusierTutorialImg;
    public Image passiveTutorialImg;
    public Image tileRenderIMG;
    public Image appearTileRenderIMG;
    public Image allTutorialsImg;

    public GameObject blurObj;

    public RectTransform tileRenderCrop;
    public RectTransform appearTileRenderCrop;

    public RenderTexture blurCameraTexture;
    public RenderTexture tileCameraTexture;
    public RenderTexture shareCameraTexture;

    // The latest capture of each index and of the board; each is released when it is replaced.
    private Dictionary<int, Sprite> _captures = new Dictionary<int, Sprite>();
    private Sprite _tileCapture;

    void Awake() {instance = this;}
    

    public void OnEnable() {ScreenshotHandler.ScreenshotFinishedSaving += ScreenshotSaved;}
    void OnDisable() {ScreenshotHandler.ScreenshotFinishedSaving -= ScreenshotSaved;}

    private void ScreenshotSaved(){}

    public void BlurActive()
    {
        // Camera.main must carry a BlurBehind component; these toggles only enable or disable it.
        Camera.main.GetComponent<BlurBehind>().enabled = true;
    }

    public void BlurPassive()
    {
        Camera.main.GetComponent<BlurBehind>().enabled = false;
    }

    /// <summary>
    /// _index picks the target Image: 0 stop, 1 setting, 2 languages, 3 back, 4 purchase, 5 free, 6
    /// game over, 7 and 8 tutorials, 9 all tutorials; other values still render and read a frame
    /// but assign nothing.
    /// </summary>
    public void BlurSaveScreen(int _index)
    {
        blurObj.SetActive(true);

        // Retargeting the camera and making its texture active makes Render draw off-screen and
        // ReadPixels read that texture instead of the screen.
        Camera.main.targetTexture = blurCameraTexture;

        RenderTexture.active = Camera.main.targetTexture;

        Camera.main.Render();
        
        // Sized from the render texture so ReadPixels copies the full frame to the origin; RGB24
        // drops alpha and no mipmaps are made.
        Texture2D texture = new Texture2D(Camera.main.targetTexture.width, Camera.main.targetTexture.height, TextureFormat.RGB24, false);

        texture.ReadPixels(new Rect(0, 0, Camera.main.targetTexture.width, Camera.main.targetTexture.height), 0, 0);
        texture.Apply();

        Sprite old;
        if (_captures.TryGetValue(_index, out old)) { Destroy(old.texture); Destroy(old); }

        if(_index == 0)
        {
            // Pivot (0,0) is the bottom-left corner; every branch builds its sprite this way.
            blurStopMenuImg.sprite = _captures[0] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 1)
        {
            blurSettingMenuImg.sprite = _captures[1] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 2)
        {
            languagesMenuImg.sprite = _captures[2] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 3)
        {
            blurBackMenuImg.sprite = _captures[3] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 4)
        {
            purchaseMenuImg.sprite = _captures[4] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 5)
        {
            freeMenuImg.sprite = _captures[5] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 6)
        {
            gameOverImg.sprite = _captures[6] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            // Game over shares the sprite with GameManager's appearBG, then restores the camera
            // and hides blurObj before TileSaveScreen, so the board is rendered with BlurBehind
            // off.
            GameManager.instance.appearBG.sprite = gameOverImg.sprite;
            Camera.main.targetTexture = null;
            Camera.main.GetComponent<BlurBehind>().enabled = false;
            blurObj.SetActive(false);
            
            TileSaveScreen();
        }
        else if(_index == 7)
        {
            fusierTutorialImg.sprite = _captures[7] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 8)
        {
            passiveTutorialImg.sprite = _captures[8] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        else if(_index == 9)
        {
            allTutorialsImg.sprite = _captures[9] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        }
        
        // All other indexes, including unmatched ones, restore here; index 6 already did so before
        // its second render.
        if(_index != 6)
        {
            Camera.main.targetTexture = null;
            Camera.main.GetComponent<BlurBehind>().enabled = false;
            blurObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shares one capture between two Images, then offsets and shrinks their crop rects so only
    /// part of it shows.
    /// </summary>
    public void TileSaveScreen()
    {
        Camera.main.targetTexture = tileCameraTexture;

        RenderTexture.active = Camera.main.targetTexture;

        Camera.main.Render();
        
        Texture2D texture = new Texture2D(Camera.main.targetTexture.width, Camera.main.targetTexture.height, TextureFormat.RGB24, false);

        texture.ReadPixels(new Rect(0, 0, Camera.main.targetTexture.width, Camera.main.targetTexture.height), 0, 0);
        texture.Apply();

        if (_tileCapture) { Destroy(_tileCapture.texture); Destroy(_tileCapture); }
        tileRenderIMG.sprite = _tileCapture = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        appearTileRenderIMG.sprite = tileRenderIMG.sprite;

        tileRenderCrop.anchoredPosition = new Vector2(141, -63.4f);
        appearTileRenderCrop.anchoredPosition = new Vector2(182, 0);

        tileRenderCrop.localScale = new Vector2(0.34f, 0.34f);
        appearTileRenderCrop.localScale = new Vector2(0.5f, 0.5f);

        // A white tint draws the captured pixels with no color change.
        tileRenderIMG.color = Color.white;
        appearTileRenderIMG.color = Color.white;

        Camera.main.targetTexture = null;
    }

    public void ShareSaveScreen()
    {
        Camera.main.targetTexture = shareCameraTexture;

        RenderTexture.active = Camera.main.targetTexture;

        Camera.main.Render();
        
        // Copies pixels starting 260 rows up from the bottom of the share texture into a fixed
        // 510×245 texture.
        Texture2D texture = new Texture2D(510, 245, TextureFormat.RGB24, false);

        texture.ReadPixels(new Rect(0, 260, texture.width, texture.height), 0, 0);
        texture.Apply();

        Camera.main.targetTexture = null;
    }

    /// <summary>
    /// Puts both crop rects back at the origin and unit scale, undoing TileSaveScreen's layout;
    /// sprites and tints stay as they are.
    /// </summary>
    public void ResetTileScreen()
    {
        tileRenderCrop.anchoredPosition = new Vector2(0, 0);
        tileRenderCrop.localScale = new Vector2(1, 1);

        appearTileRenderCrop.anchoredPosition = new Vector2(0, 0);
        appearTileRenderCrop.localScale = new Vector2(1, 1);
    }
}
