/*
 * Handles the shop panel, saving on app pause, staged placement of new tiles, the animated
 * counters, undoing a turn and the end-of-game sequence. Board state lives in three forms: the
 * live AllTiles grid, the row-major snapshots that RecordNumbers and OldRecordNumbers take for
 * AppearDice to restore, and PlayerPrefs keys that OnApplicationPause writes and OccurTile reads
 * back. Transitions steps the firstGenerate, secondGenerate and thirdGenerate flags and uses up
 * one EmptyTiles entry per call. LateGameOver leads to the game-over screen, whose GameOverBlur
 * coroutine unlocks score and gold achievements and starts the score, gold and experience
 * counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Opens the shop over a blurred copy of the screen and marks it active in UIManager.
    /// </summary>
    public void Purchase()
    {
        purchasePanel.SetActive(true);
        UIManager.instance.shopActive = true;
        blurEffect.BlurSaveScreen(4);
        purchasePanel.GetComponent<Animator>().SetTrigger("stop");
    }    

    public void PurchaseExit()
    {
        // When a gift value is pending, it is assigned to Gold on leaving the shop.
        if (giftGoldValue != 0)
        {
            Gold = giftGoldValue;
        }
        UIManager.instance.shopActive = false;       
        purchasePanel.GetComponent<Animator>().SetTrigger("stop");
    }

    /// <summary>
    /// Unity calls this with true when the app is paused and false when it resumes. The Gold
    /// assignments are paired: the gift value, and the rounded GameGold on the game-over screen,
    /// are assigned positive on pause and negated on resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {             
            if (giftGoldValue != 0)
            {                
                Gold = giftGoldValue;
            }

            if (activeScreen == ScreenTypes.GameOver)
            {
                Gold = (Mathf.RoundToInt(GameGold));
            }

            // The board is written only during a saved game and once Play has filled AllTiles.
            // foreach over a 2D array runs row-major, so keys 0 to 48 match the order OccurTile
            // reads them in.
            if (PlayerPrefs.GetInt("Save") == 1 && AllTiles[0, 0] != null)
            {
                int count = 0;
                foreach (Tile tile in AllTiles)
                {
                    PlayerPrefs.SetInt("JokerCount" + count, tile.jokerCount);
                    PlayerPrefs.SetInt("AllTiles" + count, tile.Number);
                    count += 1;
                }

                PlayerPrefs.SetInt("PreviousScore", Score);
                PlayerPrefs.SetInt("PreviousNeedJoker", NeedJokerGold);
                PlayerPrefs.SetInt("PreviousNeedBack", NeedBackGold);                               
            }
        }
        else
        {
            if (giftGoldValue != 0)
            {
                Gold = -giftGoldValue;                
            }

            if (activeScreen == ScreenTypes.GameOver)
            {                
                Gold = -(Mathf.RoundToInt(GameGold));                
            }
        }
    }

    /// <summary>
    /// Puts a 1 at (1,3) and runs RandomGenerateMerge on that cell, with firstGenerate set
    /// beforehand.
    /// </summary>
    public void GenerateNow()
    {        
        firstGenerate = true;
        AllTiles[1, 3].Number = 1;
        StopCoroutine(RandomGenerateMerge(1, 3));
        StartCoroutine(RandomGenerateMerge(1, 3));
    }

    /// <summary>
    /// After 0.4 s, shows the "xN" combo label on the merged tile at mergeRow and mergeColoumn,
    /// with a combo effect and sound 8. Combo counts 2, 3 and 4 use textures 0, 1 and 2, and every
    /// count from 5 to 12 uses texture 3. Counts outside 2 to 12 show nothing.
    /// </summary>
    IEnumerator ComboPoints(int _comboCounter)
    {
        yield return new WaitForSeconds(0.4f);

        switch (_comboCounter)
        {
            case 2:
                // Double and triple combos set their counters only while achievements 56 and 61
                // are still incomplete.
                if (!GameServiceController.instance.achCompleted[56])
                {
                    DoubleCombos = 1;
                }
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x2";
                comboEffectRndr.material.mainTexture = comboEffectTex[0];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");

                break;

            case 3:
                if (!GameServiceController.instance.achCompleted[61])
                {
                    TripleCombos = 1;
                }
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x3";
                comboEffectRndr.material.mainTexture = comboEffectTex[1];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");

                break;

            case 4:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x4";
                comboEffectRndr.material.mainTexture = comboEffectTex[2];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 5:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x5";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 6:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x6";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 7:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x7";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 8:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x8";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 9:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x9";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 10:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x10";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 11:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x11";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;

            case 12:
                AllTiles[mergeRow, mergeColoumn].childTile.SetActive(true);
                AllTiles[mergeRow, mergeColoumn].childText.text = "x12";
                comboEffectRndr.material.mainTexture = comboEffectTex[3];
                comboEffect.SetActive(true);
                SoundManager.instance.PlaySingle(8);
                AllTiles[mergeRow, mergeColoumn].childAnim.SetTrigger("points");
                break;
        }
    }

    /// <summary>
    /// Each call places one new tile: it starts RandomGenerateMerge at
    /// EmptyTiles[transitionIndexNumber], then removes that entry. The coroutine is started before
    /// RemoveAt because removing first would shift the list and select a different tile.
    /// transitionIndexNumber must be a valid index into EmptyTiles.
    /// </summary>
    public void Transitions()
    {
        // The second tutorial takes two steps (first, then second) and marks the tutorial as done
        // and the game as saved on its first step.
        if (activeScreen == ScreenTypes.TutorialLevelSecond)
        {
            if (firstGenerate)
            {
                firstGenerate = false;
                secondGenerate = true;
                thirdGenerate = false;
                PlayerPrefs.SetInt("Tutorial", 1);
                PlayerPrefs.SetInt("Save", 1);
                StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                EmptyTiles.RemoveAt(transitionIndexNumber);
            }
            else if (secondGenerate)
            {
                firstGenerate = false;
                secondGenerate = false;
                thirdGenerate = false;
                StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                EmptyTiles.RemoveAt(transitionIndexNumber);
            }
        }
        else if (activeScreen == ScreenTypes.StartGame && !newGame)
        {
            // After a new game's opening, generateCount sets the steps per turn: 1 takes one step,
            // and 2 or any other value takes two steps.
            if (generateCount == 1)
            {
                if (firstGenerate)
                {
                    firstGenerate = false;
                    secondGenerate = false;
                    thirdGenerate = false;
                    StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    EmptyTiles.RemoveAt(transitionIndexNumber);
                }
            }
            else if (generateCount == 2)
            {
                if (firstGenerate)
                {
                    firstGenerate = false;
                    secondGenerate = true;
                    thirdGenerate = false;
                    StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    EmptyTiles.RemoveAt(transitionIndexNumber);
                }
                else if (secondGenerate)
                {
                    firstGenerate = false;
                    secondGenerate = false;
                    thirdGenerate = false;
                    StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    EmptyTiles.RemoveAt(transitionIndexNumber);
                }
            }
            else
            {
                if (firstGenerate)
                {
                    firstGenerate = false;
                    secondGenerate = true;
                    thirdGenerate = false;
                    StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    EmptyTiles.RemoveAt(transitionIndexNumber);
                }
                else if (secondGenerate)
                {
                    firstGenerate = false;
                    secondGenerate = false;
                    thirdGenerate = false;
                    StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                    EmptyTiles.RemoveAt(transitionIndexNumber);
                }
            }
        }
        else if (activeScreen == ScreenTypes.StartGame && newGame)
        {
            // A new game's opening takes three steps, first to second to third, and then all flags
            // are false.
            if (firstGenerate)
            {
                firstGenerate = false;
                secondGenerate = true;
                thirdGenerate = false;
                StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                EmptyTiles.RemoveAt(transitionIndexNumber);
            }
            else if (secondGenerate)
            {
                firstGenerate = false;
                secondGenerate = false;
                thirdGenerate = true;
                StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                EmptyTiles.RemoveAt(transitionIndexNumber);
            }
            else if (thirdGenerate)
            {
                firstGenerate = false;
                secondGenerate = false;
                thirdGenerate = false;
                StopCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                StartCoroutine(RandomGenerateMerge(EmptyTiles[transitionIndexNumber].indRow, EmptyTiles[transitionIndexNumber].indCol));
                EmptyTiles.RemoveAt(transitionIndexNumber);
            }

        }
    }

    /// <summary>
    /// After 0.3 s, reloads every tile from the row-major JokerCount and AllTiles keys. PlayerPrefs
    /// returns 0 for a missing key, so an unset cell comes back empty and not marked to appear.
    /// Non-empty base tiles animate in 0.1 s apart, and dragging is turned back on only after the
    /// last one.
    /// </summary>
    IEnumerator OccurTile()
    {
        yield return new WaitForSeconds(0.3f);

        int count = 0;

        foreach (Tile tile in AllTiles)
        {
            tile.appearActive = true;
            tile.jokerCount = PlayerPrefs.GetInt("JokerCount" + count);
            tile.Number = PlayerPrefs.GetInt("AllTiles" + count);
            if (tile.Number == 0)
            {
                tile.appearActive = false;
            }

            if (tile.Number != 0 && tile.baseTile)
            {
                tile.PlayAppearAnimation();
                yield return new WaitForSeconds(0.1f);
            }
            count += 1;
        }

        draggingActive = true;
    }

    IEnumerator SetSibling()
    {
        yield return new WaitForSeconds(0.3f);
        // Moves gameUIPanel to sibling index 1, which changes where it is drawn among its
        // siblings.
        gameUIPanel.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Counts a label up to the Score value taken at the start. Lerp's t is 2 × timer, which
    /// reaches 1 at 0.5 s. The loop runs until timer passes 0.5, and Mathf.Lerp clamps t, so the
    /// last frame shows the exact end value. Index 1 drives the in-game score from firstScoreValue;
    /// index 2 drives the game-over score from 0 after a 0.1 s delay.
    /// </summary>
    IEnumerator CounterScore(int _index)
    {
        float timer = 0;
        float endCount = Score;
        if (_index == 2)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;
            if (_index == 1)
            {
                UIManager.instance.scoreText.text = Mathf.RoundToInt(Mathf.Lerp(firstScoreValue, endCount, 2 * timer)).ToString();
            }
            if (_index == 2)
            {
                UIManager.instance.gameOverMenuScore.text = Mathf.RoundToInt(Mathf.Lerp(0, endCount, 2 * timer)).ToString();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Works like CounterScore, but on GameGold rounded at the start. Index 2 counts the game-over
    /// gold up from 0, and index 3 counts it up from firstGameGold.
    /// </summary>
    IEnumerator CounterCore(int _index)
    {
        float timer = 0;
        float endGold = Mathf.Round(GameGold);
        if (_index == 2)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;
            if (_index == 1)
            {
                UIManager.instance.scoreText.text = Mathf.RoundToInt(Mathf.Lerp(firstScoreValue, endGold, 2 * timer)).ToString();
            }
            else if (_index == 2)
            {
                UIManager.instance.gameOverMenuCores.text = Mathf.RoundToInt(Mathf.Lerp(0, endGold, 2 * timer)).ToString();
            }
            else if (_index == 3)
            {
                UIManager.instance.gameOverMenuCores.text = Mathf.RoundToInt(Mathf.Lerp(firstGameGold, endGold, 2 * timer)).ToString();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Undoes the last turn when backTurnActive is set and the stored gold covers NeedBackGold.
    /// Otherwise it opens the shop, and only while backTurnActive is set.
    /// </summary>
    IEnumerator AppearDice()
    {
        if (PlayerPrefs.GetInt("Gold") >= NeedBackGold && backTurnActive)
        {
            Camera.main.GetComponent<BlurBehind>().enabled = false;
            draggingActive = false;
            // Score and GameGold are assigned the negated difference since the snapshot, and only
            // when that difference is not zero. negativeGameGold marks that a gold change is being
            // made.
            if (Score - previousScore != 0)
            {
                Score = -(Score - previousScore);
            }
            if ((GameGold - previousGold) != 0)
            {
                negativeGameGold = true;
            }
            if ((GameGold - previousGold) != 0)
            {
                GameGold = -(GameGold - previousGold);
            }
            // When the turn being undone used a joker, its recorded joker price is assigned to
            // Gold and taken off NeedJokerGold, and the record is cleared.
            if (previousNeedJokerGold != 0)
            {
                Gold = previousNeedJokerGold;
                NeedJokerGold -= previousNeedJokerGold;
                previousNeedJokerGold = 0;
            }


            // The back-turn price is charged and then doubled, so successive undos cost 200, 400,
            // 800 from the starting price.
            Gold = -NeedBackGold;
            NeedBackGold *= 2;
            GoogleAnalyticsV3.instance.LogEvent("GamePlay", "BackTurn", "Yes", 0);
            BackGameYesExit();
            backTurnActive = false;
            yield return new WaitForSeconds(0.4f);
            // An even TurnCount or an active joker restores the PreviousNumbers snapshot; an odd
            // TurnCount without a joker restores the older OldPreviousNumbers one. Both are
            // row-major, so the running index matches row and column.
            if (TurnCount % 2 == 0 || jokerActive)
            {
                int index = 0;
                for (int row = 0; row < 7; row++)
                {
                    for (int col = 0; col < 7; col++)
                    {
                        // First pass: every cell that differs from the snapshot is cleared, 0.05 s
                        // apart.
                        if (AllTiles[row, col].Number != PreviousNumbers[index] || AllTiles[row, col].jokerCount != PreviousJokerNumbers[index])
                        {
                            AllTiles[row, col].Number = 0;                            
                            yield return new WaitForSeconds(0.05f);
                        }
                        index += 1;
                    }
                }

                int newindex = 0;

                for (int row = 0; row < 7; row++)
                {
                    for (int col = 0; col < 7; col++)
                    {
                        // Second pass: the cleared cells now differ wherever the snapshot is
                        // non-zero and are given their snapshot values. Only inner-board (rows and
                        // columns 1 to 5) non-zero tiles replay the appear animation.
                        if (AllTiles[row, col].Number != PreviousNumbers[newindex] || AllTiles[row, col].jokerCount != PreviousJokerNumbers[newindex])
                        {
                            AllTiles[row, col].jokerCount = PreviousJokerNumbers[newindex];
                            AllTiles[row, col].Number = PreviousNumbers[newindex];

                            if (row > 0 && row < 6 && col > 0 && col < 6 && AllTiles[row, col].Number != 0)
                            {
                                AllTiles[row, col].PlayAppearAnimation();
                            }

                            yield return new WaitForSeconds(0.05f);
                        }

                        newindex += 1;
                    }
                }
            }
            else
            {
                int index = 0;
                for (int row = 0; row < 7; row++)
                {
                    for (int col = 0; col < 7; col++)
                    {
                        if (AllTiles[row, col].Number != OldPreviousNumbers[index] || AllTiles[row, col].jokerCount != OldPreviousJokerNumbers[index])
                        {
                            AllTiles[row, col].Number = 0;                            
                            yield return new WaitForSeconds(0.05f);
                        }
                        index += 1;
                    }
                }

                int newindex = 0;

                for (int row = 0; row < 7; row++)
                {
                    for (int col = 0; col < 7; col++)
                    {
                        if (AllTiles[row, col].Number != OldPreviousNumbers[newindex] || AllTiles[row, col].jokerCount != OldPreviousJokerNumbers[newindex])
                        {
                            AllTiles[row, col].jokerCount = OldPreviousJokerNumbers[newindex];
                            AllTiles[row, col].Number = OldPreviousNumbers[newindex];                           

                            if (row > 0 && row < 6 && col > 0 && col < 6 && AllTiles[row, col].Number != 0)
                            {
                                AllTiles[row, col].PlayAppearAnimation();
                            }
                            yield return new WaitForSeconds(0.05f);
                        }

                        newindex += 1;
                    }
                }
            }

            // Without a joker, TurnCount is set to -1 and preTurnCount to the same value.
            if (!jokerActive)
            {
                TurnCount = -1;
                preTurnCount = TurnCount;
            }
            draggingActive = true;
        }
        else
        {
            if (backTurnActive)
            {
                GoogleAnalyticsV3.instance.LogEvent("GamePlay", "BackTurn", "Purchase", 0);
                PurchaseBlurActive();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Counts a gold label from firstGoldValue up to the Gold value taken at the start, after 0.3
    /// s. Index 1 drives the main-menu label and index 2 drives goldText; any other index only
    /// waits out the loop.
    /// </summary>
    IEnumerator CounterMainCore(int _index)
    {
        float timer = 0;
        float endCore = Gold;
        if (_index == 1 || _index == 2)
        {
            yield return new WaitForSeconds(0.3f);
        }

        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;

            if (_index == 1)
            {
                UIManager.instance.mainMenuCores.text = Mathf.RoundToInt(Mathf.Lerp(firstGoldValue, endCore, 2 * timer)).ToString();
            }
            else if (_index == 2)
            {
                UIManager.instance.goldText.text = Mathf.RoundToInt(Mathf.Lerp(firstGoldValue, endCore, 2 * timer)).ToString();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Runs the game-over sequence: it blurs the screen, shows the game-over UI and re-enables the
    /// buttons that LateGameOver disabled. It then hides the game panels, unlocks at most one gold
    /// and one score achievement, and starts the end-of-game counters.
    /// </summary>
    IEnumerator GameOverBlur()
    {
        blurEffect.BlurActive();
        yield return new WaitForSeconds(0.2f);

        if (bgEffect.activeSelf)
        {
            bgEffect.SetActive(false);
        }
        blurEffect.BlurSaveScreen(6);

        yield return new WaitForSeconds(0.2f);
        UIManager.instance.GameOver();
        yield return new WaitForSeconds(0.4f);

        backButton.raycastTarget = true;
        stopButton.raycastTarget = true;
        jokerButton.raycastTarget = true;
        jokerTutButton.raycastTarget = true;

        if (gamePanel.activeSelf)
        {
            gamePanel.SetActive(false);
        }
        if (gameUIPanel.activeSelf)
        {
            gameUIPanel.SetActive(false);
        }

        // The gold bands are checked only while achievement 51, the top band, is incomplete. Only
        // the band that contains GameGold can unlock; for example, 300 gold unlocks 47 if it is
        // still incomplete.
        if (!GameServiceController.instance.achCompleted[51])
        {
            if (GameGold >= 100 && GameGold < 250 && !GameServiceController.instance.achCompleted[46])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_46", 46, 50);
            }
            else if (GameGold >= 250 && GameGold < 500 && !GameServiceController.instance.achCompleted[47])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_47", 47, 50);
            }
            else if (GameGold >= 500 && GameGold < 1000 && !GameServiceController.instance.achCompleted[48])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_48", 48, 50);
            }
            else if (GameGold >= 1000 && GameGold < 2500 && !GameServiceController.instance.achCompleted[49])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_49", 49, 100);
            }
            else if (GameGold >= 2500 && GameGold < 5000 && !GameServiceController.instance.achCompleted[50])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_50", 50, 150);
            }
            else if (GameGold >= 5000 && !GameServiceController.instance.achCompleted[51])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_51", 51, 250);
            }
        }

        // Score achievements use bands that leave gaps; for example, a score of 2000 matches no
        // band and unlocks nothing. The chain is checked only while achievement 40 is incomplete.
        if (!GameServiceController.instance.achCompleted[40])
        {
            if (Score >= 500 && Score < 1000 && !GameServiceController.instance.achCompleted[35])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_35", 35, 50);
            }
            else if (Score >= 1000 && Score < 1500 && !GameServiceController.instance.achCompleted[36])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_36", 36, 50);
            }
            else if (Score >= 2500 && Score < 3000 && !GameServiceController.instance.achCompleted[37])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_37", 37, 75);
            }
            else if (Score >= 5000 && Score < 5500 && !GameServiceController.instance.achCompleted[38])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_38", 38, 100);
            }
            else if (Score >= 10000 && Score < 10500 && !GameServiceController.instance.achCompleted[39])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_39", 39, 125);
            }
            else if (Score >= 50000 && Score < 50500 && !GameServiceController.instance.achCompleted[40])
            {
                GameServiceController.instance.StaticUnlockAchievement("YOUR_ACHIEVEMENT_ID_40", 40, 150);
            }
        }


        // The score counter starts after 0.1 s and the experience bar after 0.8 s, so they play
        // one after another on the game-over panel.
        StopCoroutine(CounterScore(2));
        StartCoroutine(CounterScore(2));
        StopCoroutine(CounterExperience(1));
        StartCoroutine(CounterExperience(1));
        StopCoroutine(CounterCore(2));
        StartCoroutine(CounterCore(2));

        if (ReklamScript.instance.advertActive)
        {
            ReklamScript.instance.StartInertial();
        }
    }

    /// <summary>
    /// Snapshots all 49 cells in row-major order for AppearDice. A joker move also records score,
    /// gold and the joker price and enables the back turn. A normal move zeroes the recorded joker
    /// price, so an undo refunds nothing.
    /// </summary>
    public void RecordNumbers(bool _jokerActive)
    {
        if (_jokerActive)
        {
            jokerActive = true;
            backTurnActive = true;
            previousScore = Score;
            previousGold = GameGold;
            previousNeedJokerGold = NeedJokerGold;            
        }
        else
        {
            previousNeedJokerGold = 0;
        }

        PreviousNumbers.Clear();
        PreviousJokerNumbers.Clear();
        for (int row = 0; row < 7; row++)
        {
            for (int col = 0; col < 7; col++)
            {
                PreviousJokerNumbers.Add(AllTiles[row, col].jokerCount);
                PreviousNumbers.Add(AllTiles[row, col].Number);
            }
        }
    }

    /// <summary>
    /// Enables the camera blur, waits 0.2 s for it, then opens the shop.
    /// </summary>
    public void PurchaseBlurActive()
    {
        StopCoroutine(PurchaseActive());
        StartCoroutine(PurchaseActive());
    }

    IEnumerator PurchaseActive()
    {
        Camera.main.GetComponent<BlurBehind>().enabled = true;
        yield return new WaitForSeconds(0.2f);
        Purchase();
    }

    /// <summary>
    /// Assigns twice the gift value to GameGold and counts the game-over gold label up from
    /// firstGameGold.
    /// </summary>
    public void GiftCounter()
    {
        GameGold = (giftGoldValue * 2);
        StopCoroutine(CounterCore(3));
        StartCoroutine(CounterCore(3));
    }

    /// <summary>
    /// Takes the older board snapshot that AppearDice restores when TurnCount is odd and no joker
    /// is active.
    /// </summary>
    public void OldRecordNumbers()
    {
        OldPreviousJokerNumbers.Clear();
        OldPreviousNumbers.Clear();
        for (int row = 0; row < 7; row++)
        {
            for (int col = 0; col < 7; col++)
            {
                OldPreviousJokerNumbers.Add(AllTiles[row, col].jokerCount);
                OldPreviousNumbers.Add(AllTiles[row, col].Number);
            }
        }
    }

    /// <summary>
    /// Stops the play buttons from taking input, shows the record effect, then moves to the
    /// game-over screen 2 s later.
    /// </summary>
    IEnumerator LateGameOver()
    {
        backButton.raycastTarget = false;
        stopButton.raycastTarget = false;
        jokerButton.raycastTarget = false;
        jokerTutButton.raycastTarget = false;
        comboRecordEffectRndr.material.mainTexture = comboEffectTex[5];
        comboRecordEffect.SetActive(true);

        yield return new WaitForSeconds(2f);
        ScreenSwitch(ScreenTypes.GameOver);
    }

    /// <summary>
    /// Waits 0 s when lateVideo is set and 1.5 s otherwise. Then it either starts the advert or,
    /// for a late video, clears the flag and turns dragging back on unless UIManager's passive
    /// tutorial is active.
    /// </summary>
    IEnumerator LateVideo()
    {        
        if (lateVideo)
        {            
            yield return new WaitForSeconds(0f);
        }
        else
        {            
            yield return new WaitForSeconds(1.5f);
        }

        if (ReklamScript.instance.advertActive)
        {
            inertialActive = true;
            ReklamScript.instance.StartInertial();
        }
        else
        {
            if (lateVideo)
            {
                if (!UIManager.instance.gmPassiveTutActive)
                {
                    draggingActive = true;
                }

                lateVideo = false;
            }
        }
    }

    /// <summary>
    /// Fills the game-over experience bar from the minExperience fraction to the Experience
    /// fraction over 0.5 s, after a 0.8 s delay.
    /// </summary>
    IEnumerator CounterExperience(int _index)
    {
        float timer = 0;
        minExp = ExperienceCalculate(minExperience, 1, maxExperience);
        maxExp = ExperienceCalculate(Experience, 1, maxExperience);
        resetExp = true;

        if (_index == 1)
        {
            yield return new WaitForSeconds(0.8f);
        }

        while (timer <= 0.5f)
        {
            timer += Time.deltaTime;

            if (_index == 1)
            {
                // When the bar is full, the level rolls over and any surplus experience carries
                // over. For example, with maxExperience 100 and Experience 130, Experience becomes
                // 30, and maxExperience grows by level × 10: 120 if level is 2. The bar then
                // restarts from 0 toward 30/120 = 0.25 for the time left in the loop.
                if (experienceGOBar.fillAmount < 1 && resetExp)
                {
                    experienceGOBar.fillAmount = Mathf.Lerp(minExp, maxExp, timer * 2);
                }
                else
                {
                    resetExp = false;
                    experienceGOBar.fillAmount = 0f;
                    Experience = Mathf.Abs(maxExperience - Experience);
                    minExperience = 0;
                   
                    Level = 1;
                    levelUpCount += 1;
                    maxExperience += (level * 10);
                   
                    PlayerPrefs.SetInt("MaxExperience", maxExperience);
               
                    minExp = ExperienceCalculate(minExperience, 1, maxExperience);
                    maxExp = ExperienceCalculate(Experience, 1, maxExperience);
                    resetExp = true;
                }                        
            }

            yield return null;
        }

        // Each level gained during the fill awards 200 game gold, so two level-ups give 400,
        // counted up on the game-over label.
        if (levelUpCount != 0)
        {
            LevelUpTxt.text = (200 * levelUpCount).ToString();
            negativeGameGold = true;
            GameGold = (200 * levelUpCount);
            StopCoroutine(CounterCore(3));
            StartCoroutine(CounterCore(3));
            LevelUp.SetActive(true);
            levelUpCount = 0;
        }
       
        // The main-menu bar is set directly to the final fraction with no animation.
        experienceMMBar.fillAmount = ExperienceCalculate(Experience, 1, maxExperience);
    }
 
    /// <summary>
    /// Scales value from 0..outMax into 0..inMax. Every caller passes inMax 1, giving a fraction;
    /// for example, 30 with outMax 120 gives 0.25.
    /// </summary>
    float ExperienceCalculate(float value, float inMax, float outMax)
    {
        return value * inMax / outMax;        
    }
}
