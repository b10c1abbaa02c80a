/*
 * A single GameManager component keeps the running game's counters and pushes each change out to
 * PlayerPrefs, UI texts and the game-service achievement calls. Most setters first read the stored
 * value, then apply the change, then save it back, so the value on disk is the source of truth and
 * the field is only a cache. Level, Score and TurnCount add any non-zero value and treat zero as a
 * reset, while PossibilityCounter resets on zero and otherwise adds. Awake sets the static
 * instance, gives the counter keys a zero default and restores level, experience and turns. Those
 * setters write to inspector-assigned texts and bars, so those references must be set before Awake
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public partial class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; other scripts reach the manager through it, and a second GameManager would
	/// overwrite it with its own Awake.
	/// </summary>
	public static GameManager instance;
	public ScreenTypes activeScreen;

	#region Game Variables
	int mergeOne;
	int mergeTwo;
	int mergeThree;
	int mergeFour;
	int mergeFive;
	int mergeSix;
	int fuseUp;
	int doubleCombos;
	int tripleCombos;
	public Image[] moveImages = new Image[ 11 ];
	public Vector2 mergePosition;
	/// <summary>
	/// 7 by 7 board of tiles, indexed [row, column] or [column, row] by the partial class's other
	/// code.
	/// </summary>
	public Tile[,] AllTiles = new Tile[ 7, 7 ];
	public List<Tile> EmptyTiles = new List<Tile> ();
                List<Tile> WillClearTiles = new List<Tile> ();
                List<Tile> WillClearJokers = new List<Tile> ();
                List<Tile> ReturnTiles = new List<Tile> ();
	List<int> OldPreviousNumbers = new List<int> ();
	List<int> OldPreviousJokerNumbers = new List<int> ();
	List<int> PreviousNumbers = new List<int>();
	List<int> PreviousJokerNumbers = new List<int>();
	public Tile[] SelectedTiles = new Tile[5];
	public int[] Numbers = new int[7];
	float gridsize = 121.28575f;
	public int[] ExtraScore = new int[6];
	bool[] isdragging = new bool[7];
	bool backTurnActive = true;
	/// <summary>
	/// Multiplier applied to positive gold gains in the GameGold setter; at the default of 1, gains
	/// are only halved.
	/// </summary>
	public int doubleCore = 1;
	int preTurnCount;
	int turnCount;
	int scoreValue;
	float gameGold;
	public int giftGoldValue;
	int goldValue;
	int needJokerGoldValue;
	int needBackGoldValue;
	public float firstGameGold;
	public float previousGold;
	public int previousJokerGold;
	int previousScore;
	int previousNeedJokerGold;
	int sameNumber;
	public int mergeDistance;
	public int mergeRow;
	public int mergeColoumn;
	int totalJokerScore;
	int comboCount;
	int comboCounter;
	int breakScore;
	int extraScore;
	int goldScore;
	int lastindex;
	int sorting;
	int mergedCount;
	int randomNum;
	int possibilityCounter;
	public int mergeDistanceOne;
	public int mergeDistanceTwo;
	public int mergeDistanceThree;
	public int mergeDistanceFour;
	public int mergeDistanceFive;
	public int mergeDistanceSix;
	public int mergeJokerCount;
	int staticJokerCount;
	int transitionIndexNumber;
	int firstScoreValue;
	int firstGoldValue;
	float searchTime = 0.0f;
	float startVecX;
	float startNegX;
	float startVecY;
	float startNegY;
	public bool leftRightMove;
	public bool downUpMove;
	public bool previousLeftRight;
	public bool previousUpDown;
	bool activeTile1;
	bool activeTile2;
	bool activeTile3;
	bool activeTile4;
	bool activeTile5;
	bool verticalControl;
	bool horizontalControl;
	bool up;
	bool down;
	bool right;
	bool left;
	bool safeGrid;
	public bool startGame;
	public bool mergeStart;
	public bool generate;
	public bool gameMenuActive;
	public bool draggingActive;
	bool gameToMainMenu;
	bool tutorialFirst;
	bool tutorialSecond;
	bool jokerMergeActive;
	public bool newGame;
	public bool randomJokerActive;
	bool counterActive;
	bool jokerActive;
	bool jokerCalculated;
	public bool achievementCore;
	public bool firstGenerate;
	public bool secondGenerate;
	public bool thirdGenerate;
	public bool giftGold;
	bool gameExit;
	/// <summary>
	/// One-shot flag: the next GameGold assignment stores its value directly instead of adding to
	/// it, then clears the flag.
	/// </summary>
	bool saveGame;
	/// <summary>
	/// One-shot flag: the next GameGold assignment adds its raw value, without the doubleCore
	/// factor or the halving, then clears the flag.
	/// </summary>
	bool negativeGameGold;
	public bool achActive;
	public bool lateVideo;
	bool gameOverToMain;
	bool pause;
	#endregion

	#region GameObjects
	public GameObject tutorialObjects;
	public GameObject tutorialObstacle1;
	public GameObject tutorialObstacle2;
	public GameObject tutorialHand;
	public GameObject gameField;
	public GameObject scrollObject;
	public GameObject previousButton;
	public GameObject gamePanel;
	public GameObject gameUIPanel;
	public GameObject splashScreenPanel;
	public GameObject mainMenuPanel;
	public GameObject stopPanel;
	public GameObject backPanel;
	public GameObject purchasePanel;
	public GameObject bottomTXT;
	#endregion

	#region Effects
	public GameObject comboEffect;
	public GameObject comboRecordEffect;
	Renderer comboRecordEffectRndr;
	Renderer comboEffectRndr;
	public Text posibility;
	public Image background;
	public Sprite[] backgrounds;
	public Texture[] comboEffectTex;
	public BlurEffect blurEffect;
	public GameObject AdvertBckgrnd;
	public GameObject bgEffect;
	public Image backButton;
	public Image stopButton;
	public Image jokerButton;
	public Image jokerTutButton;
	public Sprite[] shareImages;
	public Image shareImage;
	public Sprite[] appearImages;
	public Image appearImage;
	public Image appearBG;
	public Text appearScore;
	ScrollRect tileScroll;
	RectTransform scroolTransform;
	int generateCount;
	public Image experienceMMBar;
	public Text levelMMText;
	public Image experienceGOBar;
	public Text levelGOText;
	int level;
	/// <summary>
	/// Non-zero values are added to the level, and zero resets it; e.g. level 3 set with 1 becomes
	/// 4. The stored "Level" key only ever rises, and each rise is reported to the game service.
	/// Both level texts are refreshed on every set.
	/// </summary>
	public int Level
	{
		set
		{
			if( value != 0 )
			{
				level += value;
			}
			else
			{
				// value is zero here, so this is the reset path.
				level = value;
			}
			// Reads back through the getter, so it compares against the level just updated.
			if( PlayerPrefs.GetInt( "Level" ) < Level )
			{
				PlayerPrefs.SetInt( "Level", level );
				GameServiceController.instance.ReportLevel( PlayerPrefs.GetInt( "Level" ) );
			}
			levelMMText.text = level.ToString();
			levelGOText.text = level.ToString();
		}
		get
		{
			return level;
		}
	}
	int experience;
	/// <summary>
	/// Unlike Level, this stores the new total as is; the old total is kept in minExperience before
	/// it is replaced, and the new total is saved at once.
	/// </summary>
	public int Experience
	{
		set
		{
			minExperience = experience;
			experience = value;
			PlayerPrefs.SetInt( "Experience", experience );
		}
		get
		{
			return experience;
		}
	}
	/// <summary>
	/// firstScoreValue keeps the score from before this change. Non-zero values add, so Score = 50
	/// on a score of 120 gives 170, and zero resets.
	/// </summary>
	public int Score
	{
		set
		{
			firstScoreValue = scoreValue;
			if( value != 0 )
			{
				scoreValue += value;
			}
			else
			{
				scoreValue = value;
			}
			// Restarts the score counter coroutine so the displayed number moves toward the new
			// total.
			StopCoroutine( CounterScore( 1 ) );
			StartCoroutine( CounterScore( 1 ) );
			// The record effect fires once: highScoreActive is cleared here and in PlayerPrefs,
			// and Awake turns it back on only when "HighScoreActive" is stored as 1.
			if( PlayerPrefs.GetInt( "HighScore" ) < Score && highScoreActive )
			{
				comboRecordEffectRndr.material.mainTexture = comboEffectTex[ 4 ];
				comboRecordEffect.SetActive( true );
				SoundManager.instance.PlaySingle( 8 );
				highScoreActive = false;
				PlayerPrefs.SetInt( "HighScoreActive", 0 );
			}
		}
		get
		{
			return scoreValue;
		}
	}
	/// <summary>
	/// Same add-or-reset rule as Score, and every change is saved under "TurnCount".
	/// </summary>
	public int TurnCount
	{
		set
		{
			if( value != 0 )
			{
				turnCount += value;
			}
			else
			{
				turnCount = value;
			}
			PlayerPrefs.SetInt( "TurnCount", turnCount );
		}
		get
		{
			return turnCount;
		}
	}
	/// <summary>
	/// Stores the price and mirrors it into its UIManager text, so the label always matches the
	/// field.
	/// </summary>
	public int NeedJokerGold
	{
		set
		{
			needJokerGoldValue = value;
			UIManager.instance.needGoldText.text = needJokerGoldValue.ToString();
		}
		get
		{
			return needJokerGoldValue;
		}
	}
	/// <summary>
	/// Same pattern as NeedJokerGold, for the other price label.
	/// </summary>
	public int NeedBackGold
	{
		set
		{
			needBackGoldValue = value;
			UIManager.instance.needBackText.text = needBackGoldValue.ToString();
		}
		get
		{
			return needBackGoldValue;
		}
	}
	/// <summary>
	/// firstGameGold keeps the previous amount. Gold is kept to two decimals by rounding after each
	/// addition, and the result is always saved and giftGoldValue zeroed.
	/// </summary>
	public float GameGold
	{
		set
		{
			firstGameGold = gameGold;
			if( !negativeGameGold )
			{
				// Normal gain: adds value times doubleCore times 0.5. For example, 10 plus 1.5
				// with doubleCore 1 gives 10.75, and with doubleCore 2 gives 11.5.
				if( value != 0f && !saveGame )
				{
					if( PlayerPrefs.GetInt( "PreviousPossibilityCounter" ) < 4 )
					{
						gameGold += value * doubleCore * 0.5f;
						gameGold = Mathf.Round( gameGold * 100f ) / 100f;
					}
					else if( PlayerPrefs.GetInt( "PreviousPossibilityCounter" ) >= 4 )
					{
						gameGold += value * doubleCore * 0.5f;
						gameGold = Mathf.Round( gameGold * 100f ) / 100f;
					}
				}
				else
				{
					// Reached for a value of zero, which resets the gold, or when saveGame asks
					// for a direct restore of a saved amount.
					gameGold = value;
					if( saveGame )
					{
						saveGame = false;
					}
				}
			}
			else
			{
				// Negative mode adds the value unscaled; a value of -2 on 10.75 gives 8.75.
				if( PlayerPrefs.GetInt( "PreviousPossibilityCounter" ) < 4 )
				{
					gameGold += value;
					gameGold = Mathf.Round( gameGold * 100f ) / 100f;
				}
				else
				{
					gameGold += value;
					gameGold = Mathf.Round( gameGold * 100f ) / 100f;
				}
				negativeGameGold = false;
			}
			PlayerPrefs.SetFloat( "GameGold", gameGold );
			giftGoldValue = 0;
		}
		get
		{
			return gameGold;
		}
	}
	/// <summary>
	/// The field is reloaded from "PreviousPossibilityCounter" first, so the cached value is
	/// ignored. Zero resets it, and anything else is added, e.g. stored 3 plus 2 saves 5.
	/// </summary>
	public int PossibilityCounter
	{
		set
		{
			possibilityCounter = PlayerPrefs.GetInt( "PreviousPossibilityCounter" );
			if( value == 0 )
			{
				possibilityCounter = value;
			}
			else
			{
				possibilityCounter += value;
			}
			PlayerPrefs.SetInt( "PreviousPossibilityCounter", possibilityCounter );
		}
		get
		{
			return possibilityCounter;
		}
	}
	/// <summary>
	/// Adds the value, which may be negative, to the stored "Gold" total, and keeps the previous
	/// total in firstGoldValue. Which labels update depends on the flags and the active screen; on
	/// any other screen the amount is only saved.
	/// </summary>
	public int Gold
	{
		set
		{
			goldValue = PlayerPrefs.GetInt( "Gold" );
			firstGoldValue = goldValue;
			goldValue += value;
			PlayerPrefs.SetInt( "Gold", goldValue );
			// achievementCore takes priority: both labels get the new total at once and the flag
			// is consumed.
			if( achievementCore )
			{
				UIManager.instance.goldText.text = PlayerPrefs.GetInt( "Gold" ).ToString();
				UIManager.instance.mainMenuCores.text = PlayerPrefs.GetInt( "Gold" ).ToString();
				achievementCore = false;
			}
			else if( activeScreen == ScreenTypes.MainMenu || activeScreen == ScreenTypes.GameOver )
			{
				// gameMenuActive picks the counter variant and label; when it is set, it is
				// consumed after one use.
				if( !gameMenuActive )
				{
					StopCoroutine( CounterMainCore( 1 ) );
					StartCoroutine( CounterMainCore( 1 ) );
					UIManager.instance.goldText.text = PlayerPrefs.GetInt( "Gold" ).ToString();
				}
				else
				{
					StopCoroutine( CounterMainCore( 2 ) );
					StartCoroutine( CounterMainCore( 2 ) );
					UIManager.instance.mainMenuCores.text = PlayerPrefs.GetInt( "Gold" ).ToString();
					gameMenuActive = false;
				}
			}
			else if( activeScreen == ScreenTypes.StartGame || activeScreen == ScreenTypes.TutorialLevelFirst || activeScreen == ScreenTypes.TutorialLevelSecond )
			{
				StopCoroutine( CounterMainCore( 2 ) );
				StartCoroutine( CounterMainCore( 2 ) );
				UIManager.instance.mainMenuCores.text = PlayerPrefs.GetInt( "Gold" ).ToString();
			}
			giftGoldValue = 0;
		}
		get
		{
			return goldValue;
		}
	}
	/// <summary>
	/// Re-reads the stored count, adds the value and checks five milestone tiers, each one skipped
	/// once its achCompleted entry is true. With a count of 50, tiers 0 and 1 both match (50 is a
	/// multiple of 10 below 51 and a multiple of 25 below 251); at 100, tiers 1 and 2 match. An
	/// uncompleted tier is called again at each multiple inside its range.
	/// </summary>
	public int MergeOne
	{
		set
		{
			mergeOne = PlayerPrefs.GetInt( "MergeOne" );
			mergeOne += value;
			if( mergeOne % 10 == 0 && mergeOne < 51 && !GameServiceController.instance.achCompleted[ 0 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_00", 0, 50 );
			}
			if( mergeOne % 25 == 0 && mergeOne < 251 && !GameServiceController.instance.achCompleted[ 1 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_01", 1, 50 );
			}
			if( mergeOne % 100 == 0 && mergeOne < 1001 && !GameServiceController.instance.achCompleted[ 2 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_02", 2, 75 );
			}
			if( mergeOne % 125 == 0 && mergeOne < 2501 && !GameServiceController.instance.achCompleted[ 3 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_03", 3, 100 );
			}
			if( mergeOne % 250 == 0 && mergeOne < 5001 && !GameServiceController.instance.achCompleted[ 4 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_04", 4, 125 );
			}
			PlayerPrefs.SetInt( "MergeOne", mergeOne );
		}
		get
		{
			return mergeOne;
		}
	}
	/// <summary>
	/// Same tiers and rewards as MergeOne, on achievement indexes 5 to 9.
	/// </summary>
	public int MergeTwo
	{
		set
		{
			mergeTwo = PlayerPrefs.GetInt( "MergeTwo" );
			mergeTwo += value;
			if( mergeTwo % 10 == 0 && mergeTwo < 51 && !GameServiceController.instance.achCompleted[ 5 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_05", 5, 50 );
			}
			if( mergeTwo % 25 == 0 && mergeTwo < 251 && !GameServiceController.instance.achCompleted[ 6 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_06", 6, 50 );
			}
			if( mergeTwo % 100 == 0 && mergeTwo < 1001 && !GameServiceController.instance.achCompleted[ 7 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_07", 7, 75 );
			}
			if( mergeTwo % 125 == 0 && mergeTwo < 2501 && !GameServiceController.instance.achCompleted[ 8 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_08", 8, 100 );
			}
			if( mergeTwo % 250 == 0 && mergeTwo < 5001 && !GameServiceController.instance.achCompleted[ 9 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_09", 9, 125 );
			}
			PlayerPrefs.SetInt( "MergeTwo", mergeTwo );
		}
		get
		{
			return mergeTwo;
		}
	}
	/// <summary>
	/// Same tiers as MergeOne, on indexes 10 to 14.
	/// </summary>
	public int MergeThree
	{
		set
		{
			mergeThree = PlayerPrefs.GetInt( "MergeThree" );
			mergeThree += value;
			if( mergeThree % 10 == 0 && mergeThree < 51 && !GameServiceController.instance.achCompleted[ 10 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_10", 10, 50 );
			}
			if( mergeThree % 25 == 0 && mergeThree < 251 && !GameServiceController.instance.achCompleted[ 11 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_11", 11, 50 );
			}
			if( mergeThree % 100 == 0 && mergeThree < 1001 && !GameServiceController.instance.achCompleted[ 12 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_12", 12, 75 );
			}
			if( mergeThree % 125 == 0 && mergeThree < 2501 && !GameServiceController.instance.achCompleted[ 13 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_13", 13, 100 );
			}
			if( mergeThree % 250 == 0 && mergeThree < 5001 && !GameServiceController.instance.achCompleted[ 14 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_14", 14, 125 );
			}
			PlayerPrefs.SetInt( "MergeThree", mergeThree );
		}
		get
		{
			return mergeThree;
		}
	}
	/// <summary>
	/// Same tiers as MergeOne, on indexes 15 to 19.
	/// </summary>
	public int MergeFour
	{
		set
		{
			mergeFour = PlayerPrefs.GetInt( "MergeFour" );
			mergeFour += value;
			if( mergeFour % 10 == 0 && mergeFour < 51 && !GameServiceController.instance.achCompleted[ 15 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_15", 15, 50 );
			}
			if( mergeFour % 25 == 0 && mergeFour < 251 && !GameServiceController.instance.achCompleted[ 16 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_16", 16, 50 );
			}
			if( mergeFour % 100 == 0 && mergeFour < 1001 && !GameServiceController.instance.achCompleted[ 17 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_17", 17, 75 );
			}
			if( mergeFour % 125 == 0 && mergeFour < 2501 && !GameServiceController.instance.achCompleted[ 18 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_18", 18, 100 );
			}
			if( mergeFour % 250 == 0 && mergeFour < 5001 && !GameServiceController.instance.achCompleted[ 19 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_19", 19, 125 );
			}
			PlayerPrefs.SetInt( "MergeFour", mergeFour );
		}
		get
		{
			return mergeFour;
		}
	}
	/// <summary>
	/// Same tiers as MergeOne, on indexes 20 to 24.
	/// </summary>
	public int MergeFive
	{
		set
		{
			mergeFive = PlayerPrefs.GetInt( "MergeFive" );
			mergeFive += value;
			if( mergeFive % 10 == 0 && mergeFive < 51 && !GameServiceController.instance.achCompleted[ 20 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_20", 20, 50 );
			}
			if( mergeFive % 25 == 0 && mergeFive < 251 && !GameServiceController.instance.achCompleted[ 21 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_21", 21, 50 );
			}
			if( mergeFive % 100 == 0 && mergeFive < 1001 && !GameServiceController.instance.achCompleted[ 22 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_22", 22, 75 );
			}
			if( mergeFive % 125 == 0 && mergeFive < 2501 && !GameServiceController.instance.achCompleted[ 23 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_23", 23, 100 );
			}
			if( mergeFive % 250 == 0 && mergeFive < 5001 && !GameServiceController.instance.achCompleted[ 24 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_24", 24, 125 );
			}
			PlayerPrefs.SetInt( "MergeFive", mergeFive );
		}
		get
		{
			return mergeFive;
		}
	}
	/// <summary>
	/// Same tiers as MergeOne, on indexes 25 to 29.
	/// </summary>
	public int MergeSix
	{
		set
		{
			mergeSix = PlayerPrefs.GetInt( "MergeSix" );
			mergeSix += value;
			if( mergeSix % 10 == 0 && mergeSix < 51 && !GameServiceController.instance.achCompleted[ 25 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_25", 25, 50 );
			}
			if( mergeSix % 25 == 0 && mergeSix < 251 && !GameServiceController.instance.achCompleted[ 26 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_26", 26, 50 );
			}
			if( mergeSix % 100 == 0 && mergeSix < 1001 && !GameServiceController.instance.achCompleted[ 27 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_27", 27, 75 );
			}
			if( mergeSix % 125 == 0 && mergeSix < 2501 && !GameServiceController.instance.achCompleted[ 28 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_28", 28, 100 );
			}
			if( mergeSix % 250 == 0 && mergeSix < 5001 && !GameServiceController.instance.achCompleted[ 29 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_29", 29, 125 );
			}
			PlayerPrefs.SetInt( "MergeSix", mergeSix );
		}
		get
		{
			return mergeSix;
		}
	}
	/// <summary>
	/// Smaller steps than the merge counters: multiples of 5, 10, 10, 25 and 50, on indexes 30 to
	/// 34. With a count of 10, tiers 30, 31 and 32 all match on one call.
	/// </summary>
	public int FuseUp
	{
		set
		{
			fuseUp = PlayerPrefs.GetInt( "FuseUp" );
			fuseUp += value;
			if( fuseUp % 5 == 0 && fuseUp < 26 && !GameServiceController.instance.achCompleted[ 30 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_30", 30, 50 );
			}
			if( fuseUp % 10 == 0 && fuseUp < 51 && !GameServiceController.instance.achCompleted[ 31 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_31", 31, 50 );
			}
			if( fuseUp % 10 == 0 && fuseUp < 101 && !GameServiceController.instance.achCompleted[ 32 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_32", 32, 75 );
			}
			if( fuseUp % 25 == 0 && fuseUp < 251 && !GameServiceController.instance.achCompleted[ 33 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_33", 33, 100 );
			}
			if( fuseUp % 50 == 0 && fuseUp < 501 && !GameServiceController.instance.achCompleted[ 34 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_34", 34, 125 );
			}
			PlayerPrefs.SetInt( "FuseUp", fuseUp );
		}
		get
		{
			return fuseUp;
		}
	}
	/// <summary>
	/// Tiers step by 2, 5, 10, 10 and 25 on indexes 52 to 56; e.g. 10 matches the first four tiers
	/// at once.
	/// </summary>
	public int DoubleCombos
	{
		set
		{
			doubleCombos = PlayerPrefs.GetInt( "DoubleCombos" );
			doubleCombos += value;
			if( doubleCombos % 2 == 0 && doubleCombos < 11 && !GameServiceController.instance.achCompleted[ 52 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_52", 52, 50 );
			}
			if( doubleCombos % 5 == 0 && doubleCombos < 26 && !GameServiceController.instance.achCompleted[ 53 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_53", 53, 50 );
			}
			if( doubleCombos % 10 == 0 && doubleCombos < 51 && !GameServiceController.instance.achCompleted[ 54 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_54", 54, 75 );
			}
			if( doubleCombos % 10 == 0 && doubleCombos < 101 && !GameServiceController.instance.achCompleted[ 55 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_55", 55, 100 );
			}
			if( doubleCombos % 25 == 0 && doubleCombos < 251 && !GameServiceController.instance.achCompleted[ 56 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_56", 56, 125 );
			}
			PlayerPrefs.SetInt( "DoubleCombos", doubleCombos );
		}
		get
		{
			return doubleCombos;
		}
	}
	/// <summary>
	/// Mirrors DoubleCombos on indexes 57 to 61.
	/// </summary>
	public int TripleCombos
	{
		set
		{
			tripleCombos = PlayerPrefs.GetInt( "TripleCombos" );
			tripleCombos += value;
			if( tripleCombos % 2 == 0 && tripleCombos < 11 && !GameServiceController.instance.achCompleted[ 57 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_57", 57, 50 );
			}
			if( tripleCombos % 5 == 0 && tripleCombos < 26 && !GameServiceController.instance.achCompleted[ 58 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_58", 58, 50 );
			}
			if( tripleCombos % 10 == 0 && tripleCombos < 51 && !GameServiceController.instance.achCompleted[ 59 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_59", 59, 75 );
			}
			if( tripleCombos % 10 == 0 && tripleCombos < 101 && !GameServiceController.instance.achCompleted[ 60 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_60", 60, 100 );
			}
			if( tripleCombos % 25 == 0 && tripleCombos < 251 && !GameServiceController.instance.achCompleted[ 61 ] )
			{
				GameServiceController.instance.UnlockAchievement( "ACHIEVEMENT_ID_61", 61, 125 );
			}
			PlayerPrefs.SetInt( "TripleCombos", tripleCombos );
		}
		get
		{
			return tripleCombos;
		}
	}
	/// <summary>
	/// Experience before the latest Experience assignment; the setter overwrites it.
	/// </summary>
	int minExperience = 0;
	/// <summary>
	/// Default threshold, replaced in Awake by any stored "MaxExperience".
	/// </summary>
	int maxExperience = 100;
	float minExp;
	float maxExp;
	bool resetExp;
	public GameObject LevelUp;
	public Text LevelUpTxt;
	int levelUpCount;
	bool highScoreActive;
	public bool bgEffectActive;
	public bool inertialActive;
	/// <summary>
	/// Order matters here: maxExperience must be loaded before the bars are filled. Level and
	/// Experience are restored through their setters, which adds the stored number to a zero field,
	/// so the field ends up equal to the stored value.
	/// </summary>
	void Awake()
	{
		instance = this;
		// Only one touch is read at a time, so drags see a single finger.
		Input.multiTouchEnabled = false;
		if( PlayerPrefs.HasKey( "MaxExperience" ) )
		{
			maxExperience = PlayerPrefs.GetInt( "MaxExperience" );
		}
		if( !PlayerPrefs.HasKey( "Level" ) )
		{
			// First run: level 0 plus 1 makes 1, which is above the missing key's 0, so the setter
			// saves and reports it.
			Level = 1;
		}
		else
		{
			Level = PlayerPrefs.GetInt( "Level" );
		}
		if( !PlayerPrefs.HasKey( "Experience" ) )
		{
			experienceMMBar.fillAmount = 0.0f;
			experienceGOBar.fillAmount = 0.0f;
			Experience = 0;
		}
		else
		{
			// experience is still 0 here, so this loads the stored value and saves it back
			// unchanged.
			Experience += PlayerPrefs.GetInt( "Experience" );
		}
		experienceMMBar.fillAmount = ExperienceCalculate( Experience, 1, maxExperience );
		experienceGOBar.fillAmount = ExperienceCalculate( Experience, 1, maxExperience );
		if( !PlayerPrefs.HasKey( "TurnCount" ) )
		{
			PlayerPrefs.SetInt( "TurnCount", 0 );
		}
		else
		{
			// Adds the stored count to a zero field, which leaves it equal to the saved value.
			TurnCount = PlayerPrefs.GetInt( "TurnCount" );
		}
		// Makes sure each counter key exists with 0 before the first increment reads it.
		if( !PlayerPrefs.HasKey( "MergeOne" ) )
		{
			PlayerPrefs.SetInt( "MergeOne", 0 );
		}
		if( !PlayerPrefs.HasKey( "MergeTwo" ) )
		{
			PlayerPrefs.SetInt( "MergeTwo", 0 );
		}
		if( !PlayerPrefs.HasKey( "MergeThree" ) )
		{
			PlayerPrefs.SetInt( "MergeThree", 0 );
		}
		if( !PlayerPrefs.HasKey( "MergeFour" ) )
		{
			PlayerPrefs.SetInt( "MergeFour", 0 );
		}
		if( !PlayerPrefs.HasKey( "MergeFive" ) )
		{
			PlayerPrefs.SetInt( "MergeFive", 0 );
		}
		if( !PlayerPrefs.HasKey( "MergeSix" ) )
		{
			PlayerPrefs.SetInt( "MergeSix", 0 );
		}
		if( !PlayerPrefs.HasKey( "FuseUp" ) )
		{
			PlayerPrefs.SetInt( "FuseUp", 0 );
		}
		if( !PlayerPrefs.HasKey( "DoubleCombos" ) )
		{
			PlayerPrefs.SetInt( "DoubleCombos", 0 );
		}
		if( !PlayerPrefs.HasKey( "TripleCombos" ) )
		{
			PlayerPrefs.SetInt( "TripleCombos", 0 );
		}
		// Only a stored 1 arms the record effect; a missing key reads as 0 and leaves it off.
		if( PlayerPrefs.GetInt( "HighScoreActive" ) == 1 )
		{
			highScoreActive = true;
		}
		// The ScrollRect is taken from this same GameObject, while the RectTransform and the two
		// effect renderers come from the objects assigned in the inspector.
		tileScroll = GetComponent<ScrollRect>();
		scroolTransform = scrollObject.GetComponent<RectTransform>();
		comboEffectRndr = comboEffect.GetComponent<Renderer>();
		comboRecordEffectRndr = comboRecordEffect.GetComponent<Renderer>();
	}
	#endregion

	/// <summary>
	/// Only inside the editor does it skip the splash panel and open the main menu with music; in a
	/// build this method does nothing.
	/// </summary>
	void Start()
	{
		if( Application.isEditor )
		{
			splashScreenPanel.SetActive( false );
			ScreenSwitch( ScreenTypes.MainMenu );
			SoundManager.instance.PlaySong();
		}
	}
}
