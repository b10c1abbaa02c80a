/*
 * Switches the game between its menu, tutorial, play and game-over screens, and lays out the board
 * the first time play starts. Play fills the 7×7 AllTiles grid from the scene's Tile objects,
 * hides the outer ring so only the inner 5×5 is used, and snapshots every cell. It then hands off
 * to ScreenSwitch according to the Tutorial and Save preferences. ScreenSwitch sets the panels,
 * background and stored values for each screen and starts the coroutine that puts tiles on the
 * board: a scripted one for each tutorial level, WaitGenerate for a new game, or OccurTile for a
 * saved one. SelectedAndSortingTiles orders the five moveImages tiles into SelectedTiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;
using UnityEngine.UI;
using LitJson;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Runs when play is chosen. When gameToMainMenu is false the board is built from scratch; when
	/// it is true, a game that was left for the menu is resumed without rebuilding it.
	/// </summary>
	public void Play()
	{
		gameOverToMain = true;
		if (GoogleAnalyticsV3.instance)
			GoogleAnalyticsV3.instance.LogScreen("GameScreen");
		background.color = new Color32 (40, 26, 28, 255);
		background.sprite = backgrounds [1];



		if(!gameToMainMenu)
		{
			mainMenuPanel.SetActive (false);
			gamePanel.SetActive (true);
			gameUIPanel.SetActive (true);

			// Start coordinates are plus and minus half of gridsize; for example, a gridsize of 6
			// gives 3 and -3 on both axes.
			startVecX = gridsize / 2f;
			startNegX = -gridsize / 2f;
			startVecY = gridsize / 2f;
			startNegY = -gridsize / 2f;


			// Each tile carries its own row and column, so the grid is filled by those indices and
			// not by the order FindObjectsOfType returns. Tiles flagged baseTile start out in
			// EmptyTiles.
			Tile[] tiles = FindObjectsOfType<Tile>();
			foreach(Tile t in tiles)
			{
				AllTiles[t.indRow, t.indCol] = t;
				if(t.baseTile)
				{
					EmptyTiles.Add(t);
				}
			}

			// Records every cell's number and jokerCount in row-major order, which is the order
			// AppearDice reads them back in. It also hides row 0, row 6 and columns 0 and 6,
			// leaving rows 1 to 5 by columns 1 to 5 visible.
			for (int i = 0; i < 7; i++) 
			{
				for (int j = 0; j < 7; j++)
				{
					PreviousJokerNumbers.Add(AllTiles [i, j].jokerCount);
					PreviousNumbers.Add (AllTiles[i, j].Number);
					if (i == 0) 
					{
						AllTiles [i, j].gameObject.SetActive(false);
					}		
					else if (i == 1 && j == 0 ||
						i == 1 && j == 6 ||
						i == 2 && j == 0 ||
						i == 2 && j == 6 || 
						i == 3 && j == 0 || 
						i == 3 && j == 6 ||
						i == 4 && j == 0 || 
						i == 4 && j == 6 || 
						i == 5 && j == 0 || 
						i == 5 && j == 6)
					{
						AllTiles [i, j].gameObject.SetActive(false);
					}
					else if (i == 6) 
					{
						AllTiles [i, j].gameObject.SetActive(false);
					}
				}
			}

			// With no saved game, the joker and back-turn prices start at 500 and 200. A saved
			// game reloads them in ScreenSwitch instead.
			if (PlayerPrefs.GetInt ("Save") == 0) 
			{
				NeedJokerGold = 500;
				NeedBackGold = 200;
			}
			// A stored Tutorial value of 0 runs the first tutorial level and 1 goes straight to
			// play. Any other stored value switches to no screen here.
			if (PlayerPrefs.GetInt ("Tutorial") == 0)
			{
				ScreenSwitch (ScreenTypes.TutorialLevelFirst);
			} 
			else if (PlayerPrefs.GetInt ("Tutorial") == 1)
			{
				ScreenSwitch (ScreenTypes.StartGame);
			}
			previousButton.GetComponent<Button> ().interactable = false;
		}
		else
		{
			mainMenuPanel.SetActive (false);
			gamePanel.SetActive (true);
			gameUIPanel.SetActive (true);

			// The tutorial flags record which tutorial step was pending when the player left. Each
			// flag is cleared once used, so a later resume falls through to plain play.
			if (tutorialFirst) 
			{
				activeScreen = ScreenTypes.TutorialLevelFirst;
				previousButton.GetComponent<Button> ().interactable = false;
				tutorialFirst = false;
			} 
			else if (tutorialSecond) 
			{
				// sec tuto
				tutorialHand.SetActive (true);
				tutorialObstacle1.SetActive (false);
				tutorialObstacle2.SetActive (true);
				StopCoroutine (TutorialGenerateTwo ());
				StartCoroutine (TutorialGenerateTwo ());
				previousButton.GetComponent<Button> ().interactable = false;
				tutorialHand.GetComponent<Animator> ().SetTrigger ("transition");
				activeScreen = ScreenTypes.TutorialLevelSecond;
				tutorialSecond = false;

			} 
			else
			{
				// Only activeScreen is restored and ScreenSwitch is not called, so the board keeps
				// the tiles it already had.
				activeScreen = ScreenTypes.StartGame;
			}
			gameToMainMenu = false;
		}

	}

	/// <summary>
	/// Places the first tutorial's three tiles, each numbered 1, one after another with a sound,
	/// over 1.3 s in total (0.4 + 0.2 + 0.2 + 0.5). Dragging is turned on only at the end, after
	/// UpdateEmptyTiles has taken the filled cells into account.
	/// </summary>
	IEnumerator TutorialGenerate()
	{
		yield return new WaitForSeconds (0.4f);
		AllTiles [5, 3].appearActive = true;
		AllTiles [5, 3].Number = 1;
		AllTiles [5, 3].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (1);
		yield return new WaitForSeconds (0.2f);

		AllTiles [3, 4].appearActive = true;
		AllTiles [3, 4].Number = 1;
		AllTiles [3, 4].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.2f);

		AllTiles [3, 5].appearActive = true;
		AllTiles [3, 5].Number = 1;
		AllTiles [3, 5].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.5f);

		UpdateEmptyTiles ();
		tutorialHand.SetActive (true);
		draggingActive = true;
	}

	/// <summary>
	/// Places the second tutorial's tiles: 2 at (2,1) and (4,1), and 3 at (3,4) and (3,5). This
	/// takes 1.1 s in total, then dragging and the hand hint are turned on.
	/// </summary>
	IEnumerator TutorialGenerateTwo()
	{
		yield return new WaitForSeconds (0.2f);
		AllTiles [2, 1].appearActive = true;
		AllTiles [2, 1].Number = 2;
		AllTiles [2, 1].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.2f);

		AllTiles [3, 4].appearActive = true;
		AllTiles [3, 4].Number = 3;
		AllTiles [3, 4].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.2f);

		AllTiles [3, 5].appearActive = true;
		AllTiles [3, 5].Number = 3;
		AllTiles [3, 5].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.2f);

		AllTiles [4, 1].appearActive = true;
		AllTiles [4, 1].Number = 2;
		AllTiles [4, 1].PlayAppearAnimation ();
		SoundManager.instance.PlaySingle (2);
		yield return new WaitForSeconds (0.5f);
		draggingActive = true;
		tutorialHand.SetActive (true);
		tutorialHand.GetComponent<Animator> ().SetTrigger ("transition");
	}

	/// <summary>
	/// Moves to the requested screen. Each case sets activeScreen itself, so a screen value without
	/// a case changes nothing.
	/// </summary>
	public void ScreenSwitch(ScreenTypes _activeScreen)
	{
		switch (_activeScreen) 
		{
		// The main menu shows the high score and gold read straight from PlayerPrefs and hides
		// both game panels.
		case ScreenTypes.MainMenu:
			activeScreen = ScreenTypes.MainMenu;
			background.color = Color.white;
			background.sprite = backgrounds [0];	
			mainMenuPanel.SetActive (true);
			UIManager.instance.mainMenuHighScore.text = PlayerPrefs.GetInt ("HighScore").ToString ();
			UIManager.instance.mainMenuCores.text = PlayerPrefs.GetInt ("Gold").ToString ();

			if (gamePanel.activeSelf)
				gamePanel.SetActive (false);
			if (gameUIPanel.activeSelf)
				gameUIPanel.SetActive (false);
			break;

		case ScreenTypes.TutorialLevelFirst:

			// The panels are switched on only when they are off, because this case is reached both
			// from Play and from places where the game is already showing.
			if (!gamePanel.activeSelf)
				gamePanel.SetActive (true);
			if (!gameUIPanel.activeSelf)
				gameUIPanel.SetActive (true);

			activeScreen = ScreenTypes.TutorialLevelFirst;
			tutorialObjects.SetActive (true);
			tutorialObstacle1.SetActive (true);

			previousButton.GetComponent<Button> ().interactable = false;
			StopCoroutine(TutorialGenerate());
			StartCoroutine(TutorialGenerate());
			break;

			case ScreenTypes.TutorialLevelSecond:
			tutorialObstacle1.SetActive (false);
			tutorialObstacle2.SetActive (true);
			StopCoroutine (TutorialGenerateTwo ());
			StartCoroutine (TutorialGenerateTwo ());
			previousButton.GetComponent<Button> ().interactable = false;
			activeScreen = ScreenTypes.TutorialLevelSecond;
			break;

		case ScreenTypes.StartGame:
			if (!gamePanel.activeSelf)
				gamePanel.SetActive (true);
			if (!gameUIPanel.activeSelf)
				gameUIPanel.SetActive (true);

			activeScreen = ScreenTypes.StartGame;
			UIManager.instance.highscoreText.text = PlayerPrefs.GetInt ("HighScore").ToString ();

			// Save 0 means no game is in progress. Both Tutorial values take the same path: the
			// generate flags are reset so that Transitions runs the three-step opening, and
			// Tutorial 1 and Save 1 are written so that a later start resumes instead of starting
			// over.
			if (PlayerPrefs.GetInt ("Save") == 0) 
			{
				if (PlayerPrefs.GetInt ("Tutorial") == 1) 
				{
					newGame = true;
					firstGenerate = true;
					secondGenerate = false;
					thirdGenerate = false;
					tutorialObjects.SetActive (false);
					PlayerPrefs.SetInt ("Tutorial", 1);
					PlayerPrefs.SetInt ("Save", 1);
				}
				else if (PlayerPrefs.GetInt ("Tutorial") == 0)
				{
					newGame = true;
					firstGenerate = true;
					secondGenerate = false;
					thirdGenerate = false;
					tutorialObjects.SetActive (false);
					PlayerPrefs.SetInt ("Tutorial", 1);
					PlayerPrefs.SetInt ("Save", 1);
				}
				StopCoroutine (WaitGenerate(0.2f));
				StartCoroutine (WaitGenerate(0.2f));
			}
			else if (PlayerPrefs.GetInt ("Save") == 1) 
			{
				saveGame = true;
				// doubleCore is held at 1 only while GameGold is loaded from PlayerPrefs, then set
				// back to 2.
				if (doubleCore == 2) 
				{
					doubleCore = 1;
					GameGold = PlayerPrefs.GetFloat ("GameGold");
					doubleCore = 2;
				} 
				else 
				{
					GameGold = PlayerPrefs.GetFloat ("GameGold");
				}
				Score = PlayerPrefs.GetInt ("PreviousScore");
				NeedJokerGold = PlayerPrefs.GetInt ("PreviousNeedJoker");
				NeedBackGold = PlayerPrefs.GetInt ("PreviousNeedBack");
				// OccurTile reads the board back from the JokerCount and AllTiles keys that
				// OnApplicationPause wrote.
				preTurnCount = TurnCount;
				StopCoroutine(OccurTile());
				StartCoroutine (OccurTile ());
			}
			gamePanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			break;
			

		case ScreenTypes.GameOver:
			activeScreen = ScreenTypes.GameOver;
			
			// The stored high score is replaced and reported only when this game's score beats it.
			if (PlayerPrefs.GetInt ("HighScore") < Score) 
			{
				PlayerPrefs.SetInt ("HighScore", Score);
				 GameServiceController.instance.ReportScore (PlayerPrefs.GetInt ("HighScore"));

				highScoreActive = true;
				PlayerPrefs.SetInt ("HighScoreActive", 1);

			}
			// The prices go back to 500 and 200 for the next game. The game-over labels are set to
			// "0" because the counters that GameOverBlur starts count them up from 0.
			PossibilityCounter = 0;
			NeedJokerGold = 500;
			NeedBackGold = 200;
			previousScore = 0;
			UIManager.instance.gameOverMenuCores.text = "0";
			UIManager.instance.gameOverMenuScore.text = "0";
			appearScore.text = Score.ToString ();
			// Random.Range with int arguments excludes the upper bound, so rnd is 0 to 4. The same
			// index picks both the share image and the appear image.
			int rnd = Random.Range (0, 5);
			shareImage.sprite = shareImages [rnd];
			appearImage.sprite = appearImages [rnd];
			gamePanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			UIManager.instance.gameOverPanel.SetActive (true);
			SoundManager.instance.PlaySingle (14);
			// Save is cleared only once the tutorial is done, so the next StartGame begins a new
			// game.
			if (PlayerPrefs.GetInt ("Tutorial") == 1) 
			{
				PlayerPrefs.SetInt ("Save", 0);	
			}
			// This game's turns are added to Experience, which CounterExperience then animates,
			// before the turn counters are reset.
			Experience += TurnCount;
			TurnCount = 0;
			preTurnCount = 0;
			StopCoroutine (GameOverBlur ());
			StartCoroutine (GameOverBlur ());
			break;
		}
	}

	/// <summary>
	/// Fills SelectedTiles[0..4] from moveImages[1..5]: first every tile numbered 7 in index order,
	/// then the rest in ascending number, with ties going to the lower index. For example, numbers
	/// [3,7,1,7,2] at indices 1 to 5 give indices 2, 4, 3, 5, 1. Only numbers below 10 can be
	/// chosen.
	/// </summary>
	private void SelectedAndSortingTiles()
	{
		int smallest = 10;
		// A 0 in indexArray marks a free slot. That is safe because candidate indices start at 1.
		int[] indexArray = new int[5]{0, 0, 0, 0, 0};
		bool jokerFind = false;

		for (int i = 0; i < 5; i++) 
		{
			jokerFind = false;
			for (int j = 1; j < 6; j++) 
			{
				// After the first 7 is taken, smallest becomes 7 and no later 7 passes the check.
				// Each round therefore takes the lowest unused index holding a 7.
				if (moveImages [j].GetComponent<Tile> ().Number < smallest && moveImages [j].GetComponent<Tile> ().Number == 7)
				{
					if (j != indexArray[0] && j != indexArray[1] && j != indexArray[2] && j != indexArray[3] && j != indexArray[4])
					{
						smallest = moveImages [j].GetComponent<Tile> ().Number;
						SelectedTiles [i] = moveImages [j].GetComponent<Tile> ();
						jokerFind = true;
						indexArray [i] = j;
					}
				}
				if (j == 5 && jokerFind)
				{
					smallest = 10;
				}
			}

			// This pass picks only when no 7 was taken this round. It keeps the smallest non-7
			// number not yet used, then resets smallest for the next round.
			for (int j = 1; j < 6; j++) 
			{
				if (moveImages [j].GetComponent<Tile> ().Number < smallest && moveImages [j].GetComponent<Tile> ().Number != 7 && jokerFind == false)
				{
					if (j != indexArray[0] && j != indexArray[1] && j != indexArray[2] && j != indexArray[3] && j != indexArray[4])
					{
						smallest = moveImages [j].GetComponent<Tile> ().Number;
						SelectedTiles [i] = moveImages [j].GetComponent<Tile> ();
						indexArray [i] = j;
					}
					
				}
				if (j == 5) 
				{
					smallest = 10;
				}
			}
		}
	}
}
