/*
 * Places one new numbered tile on the board. Generate picks a random entry of EmptyTiles and a
 * number from 1 to 6; the odds of each number depend on the counts in Numbers and, while the
 * stored PreviousPossibilityCounter preference lies in 0 to 6, on that counter as well.
 * SafeGridLoop then re-rolls the position while the number would complete a line of three equal
 * numbers in a row or column, gives up after ten passes, and writes the number, the appear
 * animation and a sound into the chosen tile. WaitGenerate calls UpdateEmptyTiles before Generate
 * after a delay, so Generate reads the refreshed list. Move records the board once per turn, then
 * lifts one row or column of AllTiles into scrollObject for dragging and fills its two edge tiles
 * with wrap-around copies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;


public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Generate the Number.
	/// </summary>
	public void Generate()
	{

		// Nothing happens when the list is empty, so a full board gets no new tile and randomNum
		// keeps its last value. The integer Random.Range excludes its upper bound, so the index
		// always falls in 0 to Count - 1.
		if (EmptyTiles.Count > 0) 
		{
			int indexNumber = Random.Range (0, EmptyTiles.Count);//Random choose empty tilei number index-------

			// Every roll below is the integer UnityEngine.Random.Range(1, 100), which yields 1 to
			// 99. Each chain compares the roll, converted to float, with running sums of its
			// weights, so a weight w covers about w of the 99 possible rolls. Anything above the
			// last sum goes to the final else.
			int possibility = 0;

			// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes this first
			// set of tables. A stored counter below 0, or of 7 and more, skips this set and uses
			// the count-driven tables further down.
			if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") >= 0 && PlayerPrefs.GetInt ("PreviousPossibilityCounter") < 7) {
				// Each branch requires every higher entry of Numbers to be zero, so with
				// non-negative entries the highest nonzero index picks the table. For example,
				// Numbers = {3, 1, 2, 0, 0, 0, 0} fails here and at the next test, then takes the
				// Numbers[2] table. An all-zero array lands here and always yields 1.
				if (Numbers [0] >= 0 && Numbers [1] == 0 && Numbers [2] == 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
					randomNum = 1;
				} else if (Numbers [1] >= 0 && Numbers [2] == 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
					// Rolls 1 to 33 give 1 and rolls 34 to 99 give 2, so 2 comes up about twice as
					// often as 1.
					float tempNumberOnePossibility = 33.333332F;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else {
						randomNum = 2;
					}
				} else if (Numbers [2] >= 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
					// Running bounds of about 16.67 and 50 give 1 to roughly a sixth of the rolls,
					// 2 to a third and 3 to the top half.
					float tempNumberOnePossibility = 16.666666F;
					float tempNumberTwoPossibility = 33.333332F;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else {
						randomNum = 3;
					}
				} else if (Numbers [3] >= 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
					// Bounds of 10, 30 and 60 split the 99 rolls into 10, 20, 30 and 39; the 4
					// takes the rolls 61 to 99 that are left over for the else.
					float tempNumberOnePossibility = 10f;
					float tempNumberTwoPossibility = 20f;
					float tempNumberThreePossibility = 30f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else {
						randomNum = 4;
					}
				} else if (Numbers [4] >= 0 && Numbers [5] == 0 && Numbers [6] == 0) {
					// Running bounds of about 6.67, 20, 40 and 66.67 give each higher number a
					// larger share, and 5 takes the top third of the rolls.
					float tempNumberOnePossibility = 6.6666665F;
					float tempNumberTwoPossibility = 13.333333F;
					float tempNumberThreePossibility = 20F;
					float tempNumberFourPossibility = 26.666666F;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				} else if (Numbers [5] >= 0 || Numbers [6] >= 0) {
					// These weights add up to about 100, so a roll never passes the last bound and
					// the final else, which also gives 6, only serves as a fallback. The bounds
					// sit near 4.76, 9.52, 19.05, 33.33 and 57.14, so 6 takes rolls 58 to 99.
					if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") == 0) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 4.7619047F;
						float tempNumberThreePossibility = 9.523809F;
						float tempNumberFourPossibility = 14.285714F;
						float tempNumberFivePossibility = 23.809525F;
						float tempNumberSixPossibility = 42.857143F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}else if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") == 1) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 4.7619047F;
						float tempNumberThreePossibility = 9.523809F;
						float tempNumberFourPossibility = 9.523809F;
						float tempNumberFivePossibility = 23.809525F;
						float tempNumberSixPossibility = 38.095238F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}else if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") == 2) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 9.523809F;
						float tempNumberThreePossibility = 14.285714F;
						float tempNumberFourPossibility = 19.047619F;
						float tempNumberFivePossibility = 19.047619F;
						float tempNumberSixPossibility = 33.333332F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}else if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") == 3) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 9.523809F;
						float tempNumberThreePossibility = 19.047619F;
						float tempNumberFourPossibility = 19.047619F;
						float tempNumberFivePossibility = 19.047619F;
						float tempNumberSixPossibility = 28.571428F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}else if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") == 4) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 9.523809F;
						float tempNumberThreePossibility = 19.047619F;
						float tempNumberFourPossibility = 23.809525F;
						float tempNumberFivePossibility = 19.047619F;
						float tempNumberSixPossibility = 23.809525F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}else if (PlayerPrefs.GetInt ("PreviousPossibilityCounter") >= 5 && PlayerPrefs.GetInt ("PreviousPossibilityCounter") < 7) {
						float tempNumberOnePossibility = 4.7619047F;
						float tempNumberTwoPossibility = 9.523809F;
						float tempNumberThreePossibility = 23.809525F;
						float tempNumberFourPossibility = 28.571428F;
						float tempNumberFivePossibility = 14.285714F;
						float tempNumberSixPossibility = 19.047619F;
						possibility = UnityEngine.Random.Range (1, 100);
						if (possibility <= tempNumberOnePossibility) {
							randomNum = 1;
						} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
							randomNum = 2;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
							randomNum = 3;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
							randomNum = 4;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
							randomNum = 5;
						} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
							randomNum = 6;
						} else {
							randomNum = 6;
						}
					}
				}
			} else if (Numbers [0] >= 0 && Numbers [1] == 0 && Numbers [2] == 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
				randomNum = 1;
			} else if (Numbers [1] >= 0 && Numbers [2] == 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
				float tempNumberOnePossibility = 33.333332F;
				possibility = UnityEngine.Random.Range (1, 100);
				if (possibility <= tempNumberOnePossibility) {
					randomNum = 1;
				} else {
					randomNum = 2;
				}
			} else if (Numbers [2] >= 0 && Numbers [3] == 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
				// In this chain the first entry of Numbers below 2, checked from index 0 upward,
				// gets the dominant weight. Here Numbers[0] < 2, so rolls 1 to 80 give 1, rolls 81
				// to 92 give 2 and rolls 93 to 99 give 3.
				if (Numbers [0] < 2) {
					float tempNumberOnePossibility = 80f;
					float tempNumberTwoPossibility = 12F;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else {
						randomNum = 3;
					}
				} else if (Numbers [1] < 2) {
					// Numbers[0] is at least 2 here. Rolls 9 to 88 give 2, and 3 keeps rolls 89 to
					// 99.
					float tempNumberOnePossibility = 8f;
					float tempNumberTwoPossibility = 80f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else {
						randomNum = 3;
					}
				} else {
					// With both counts at 2 or more, the bounds of 10 and 40 leave rolls 41 to 99
					// to the else, so 3 comes up on 59 of the 99 rolls.
					float tempNumberOnePossibility = 10f;
					float tempNumberTwoPossibility = 30f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else {
						randomNum = 3;
					}
				}
			} else if (Numbers [3] >= 0 && Numbers [4] == 0 && Numbers [5] == 0 && Numbers [6] == 0) {
				// Rolls 1 to 75 give 1, 76 to 82 give 2, 83 to 90 give 3, and the remaining rolls
				// 91 to 99 give 4.
				if (Numbers [0] < 2) {
					float tempNumberOnePossibility = 75f;
					float tempNumberTwoPossibility = 7f;
					float tempNumberThreePossibility = 8f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else {
						randomNum = 4;
					}
				} else if (Numbers [1] < 2) {
					float tempNumberOnePossibility = 7f;
					float tempNumberTwoPossibility = 75f;
					float tempNumberThreePossibility = 8f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else {
						randomNum = 4;
					}
				} else if (Numbers [2] < 2) {
					// Numbers[0] and Numbers[1] are both at least 2 here, so the heavy weight
					// moves to 3, which gets rolls 16 to 90.
					float tempNumberOnePossibility = 7f;
					float tempNumberTwoPossibility = 8f;
					float tempNumberThreePossibility = 75f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else {
						randomNum = 4;
					}
				} else {
					// Bounds of 10, 25 and 70 give 4 the 29 rolls from 71 to 99.
					float tempNumberOnePossibility = 10f;
					float tempNumberTwoPossibility = 15f;
					float tempNumberThreePossibility = 45f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else {
						randomNum = 4;
					}
				}
			} else if (Numbers [4] >= 0 && Numbers [5] == 0 && Numbers [6] == 0) {
				// Bounds of 74, 79, 85 and 92 leave rolls 93 to 99 to 5. The next three tables
				// move the weight of 74 to 2, 3 and 4 in turn.
				if (Numbers [0] < 2) {
					float tempNumberOnePossibility = 74f;
					float tempNumberTwoPossibility = 5f;
					float tempNumberThreePossibility = 6f;
					float tempNumberFourPossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				} else if (Numbers [1] < 2) {
					float tempNumberOnePossibility = 5f;
					float tempNumberTwoPossibility = 74f;
					float tempNumberThreePossibility = 6f;
					float tempNumberFourPossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				} else if (Numbers [2] < 2) {
					float tempNumberOnePossibility = 5f;
					float tempNumberTwoPossibility = 6f;
					float tempNumberThreePossibility = 74f;
					float tempNumberFourPossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				} else if (Numbers [3] < 2) {
					float tempNumberOnePossibility = 5f;
					float tempNumberTwoPossibility = 6f;
					float tempNumberThreePossibility = 7f;
					float tempNumberFourPossibility = 74f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				} else {
					// Once Numbers[0] to Numbers[3] all reach 2, the bounds of 7, 16, 27 and 60
					// give 5 the 39 rolls from 61 to 99.
					float tempNumberOnePossibility = 7f;
					float tempNumberTwoPossibility = 9f;
					float tempNumberThreePossibility = 11f;
					float tempNumberFourPossibility = 33f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else {
						randomNum = 5;
					}
				}
			} else if (Numbers [5] >= 0 || Numbers [6] >= 0) {
				// With non-negative entries, this last branch is reached whenever Numbers[5] or
				// Numbers[6] is nonzero. If both were negative and every earlier test failed, no
				// branch would run and randomNum would keep its previous value.
				if (Numbers [0] < 2) {
					// Bounds of 70, 74, 79, 85 and 92 give rolls 93 to 99 to 6. The next four
					// tables shift the weight of 70 to 2, 3, 4 and 5 as each lower count reaches
					// 2.
					float tempNumberOnePossibility = 70f;
					float tempNumberTwoPossibility = 4f;
					float tempNumberThreePossibility = 5f;
					float tempNumberFourPossibility = 6f;
					float tempNumberFivePossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else if (Numbers [1] < 2) {
					float tempNumberOnePossibility = 4f;
					float tempNumberTwoPossibility = 70f;
					float tempNumberThreePossibility = 5f;
					float tempNumberFourPossibility = 6f;
					float tempNumberFivePossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else if (Numbers [2] < 2) {
					float tempNumberOnePossibility = 4f;
					float tempNumberTwoPossibility = 5f;
					float tempNumberThreePossibility = 70f;
					float tempNumberFourPossibility = 6f;
					float tempNumberFivePossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else if (Numbers [3] < 2) {
					float tempNumberOnePossibility = 4f;
					float tempNumberTwoPossibility = 5f;
					float tempNumberThreePossibility = 6f;
					float tempNumberFourPossibility = 70f;
					float tempNumberFivePossibility = 7f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else if (Numbers [4] < 2) {
					float tempNumberOnePossibility = 4f;
					float tempNumberTwoPossibility = 5f;
					float tempNumberThreePossibility = 6f;
					float tempNumberFourPossibility = 7f;
					float tempNumberFivePossibility = 70f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else if ((Numbers [6] == 1 && Numbers [5] < 3) || (Numbers [5] >= 3 && Numbers [5] < 8 && Numbers [6] == 0)) {
					// Reached only when Numbers[0] to Numbers[4] are all at least 2, and either
					// Numbers[6] is 1 with Numbers[5] below 3, or Numbers[6] is 0 with Numbers[5]
					// from 3 to 7. The weights add up to 92 with running bounds of 10, 22, 36, 62
					// and 80, so the sixth weight together with the else gives 6 the rolls 81 to
					// 99.
					float tempNumberOnePossibility = 10f;
					float tempNumberTwoPossibility = 12f;
					float tempNumberThreePossibility = 14f;
					float tempNumberFourPossibility = 26f;
					float tempNumberFivePossibility = 18f;
					float tempNumberSixPossibility = 12f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility + tempNumberSixPossibility) {
						randomNum = 6;
					} else {
						randomNum = 6;
					}
				} else if (Numbers [5] > 6 || (Numbers [6] == 1 && Numbers [5] >= 4) || (Numbers [6] == 2 && Numbers [5] >= 1)) {
					// Numbers[5] from 3 to 7 with Numbers[6] at 0 was already taken above, so with
					// Numbers[6] at 0 the Numbers[5] > 6 test only catches 8 and more. Bounds of
					// 6, 14, 44, 72 and 90 give 3 the largest share and leave rolls 91 to 99 to 6.
					float tempNumberOnePossibility = 6f;
					float tempNumberTwoPossibility = 8f;
					float tempNumberThreePossibility = 30f;
					float tempNumberFourPossibility = 28f;
					float tempNumberFivePossibility = 18f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				} else {
					// Every other case lands here. Examples are Numbers[6] = 1 with Numbers[5] =
					// 3, which fails both tests above, and Numbers[6] = 0 with Numbers[5] of 1 or
					// 2. Bounds of 6, 14, 42, 67 and 90 give rolls 91 to 99 to 6.
					float tempNumberOnePossibility = 6f;
					float tempNumberTwoPossibility = 8f;
					float tempNumberThreePossibility = 28f;
					float tempNumberFourPossibility = 25f;
					float tempNumberFivePossibility = 23f;
					possibility = UnityEngine.Random.Range (1, 100);
					if (possibility <= tempNumberOnePossibility) {
						randomNum = 1;
					} else if (possibility > tempNumberOnePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility) {
						randomNum = 2;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility) {
						randomNum = 3;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility) {
						randomNum = 4;
					} else if (possibility > tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility && possibility <= tempNumberOnePossibility + tempNumberTwoPossibility + tempNumberThreePossibility + tempNumberFourPossibility + tempNumberFivePossibility) {
						randomNum = 5;
					} else {
						randomNum = 6;
					}
				}
			}

			// randomNum is a field rather than a local, so the chosen number outlives this call.
			// SafeGridLoop may move the position but never changes the number.
			SafeGridLoop (randomNum, indexNumber);
		}


	}



	/// <summary>
	/// Runs only when started as a coroutine. After waitTime seconds it rebuilds EmptyTiles first,
	/// because Generate draws its index from that list and this order makes it see the list as
	/// UpdateEmptyTiles leaves it after the wait.
	/// </summary>
	IEnumerator WaitGenerate(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		UpdateEmptyTiles ();
		Generate ();
	}

	/// <summary>
	/// SafeGrid.
	/// </summary>
	/// <param name="randomNumber">Random number.</param>
	/// <param name="indexNumber">Index number.</param>
	void SafeGridLoop(int randomNumber,int indexNumber)
	{
		
		// Each pass runs six checks on the candidate tile at (indRow, indCol): the tiles above and
		// below it, the two tiles above, the two below, the tiles left and right of it, the two to
		// the right and the two to the left. A check fails when both of its neighbours already
		// hold randomNumber, meaning the new tile would complete three in a line. A failing check
		// draws a fresh random index, and the later checks in the same pass test that new index.
		int loopcount= 0;
		bool topLoop = false;
		bool topLoopSecond = false;
		bool bottomLoop = false;
		bool leftLoop = false;
		bool leftLoopSecond = false;
		bool rightLoopSecond = false;

		// Every flag is set again on each pass, so the loop ends only after one whole pass in
		// which all six checks hold, or after the tenth pass. A re-roll can draw the same index
		// again, since nothing excludes it.
		while (!topLoop || !topLoopSecond || !bottomLoop || !leftLoop || !leftLoopSecond || !rightLoopSecond)
		{

			// Only rows 2 to 4 are checked here, so for candidates in rows 1 to 5 the reads at
			// indRow - 1 and indRow + 1 stay within rows 1 to 5.
			if (EmptyTiles [indexNumber].indRow > 1 && EmptyTiles [indexNumber].indRow < 5) 
			{
				if (AllTiles [EmptyTiles [indexNumber].indRow - 1, EmptyTiles [indexNumber].indCol].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow + 1, EmptyTiles [indexNumber].indCol].Number == randomNumber) 
				{
					topLoop = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				}
				else 
				{
					topLoop = true;
				}
			} 
			else 
			{
				topLoop = true;
			}
			//外部下方参照
			if (EmptyTiles [indexNumber].indRow > 2) {
				// An indRow above 2 keeps indRow - 2 at 1 or more. Example: a candidate in row 4
				// fails here when randomNumber is 3 and rows 3 and 2 of its column both hold 3.
				if (AllTiles [EmptyTiles [indexNumber].indRow - 1, EmptyTiles [indexNumber].indCol].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow - 2, EmptyTiles [indexNumber].indCol].Number == randomNumber) 
				{
					topLoopSecond = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				}
				else 
				{
					topLoopSecond = true;
				}
			} 
			else 
			{
				topLoopSecond = true;
			}


			//上方外部参照
			if (EmptyTiles [indexNumber].indRow < 4) 
			{
				// An indRow below 4 keeps indRow + 2 at 5 or less for candidates in rows 1 to 3.
				if (AllTiles [EmptyTiles [indexNumber].indRow + 1, EmptyTiles [indexNumber].indCol].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow + 2, EmptyTiles [indexNumber].indCol].Number == randomNumber) 
				{
					bottomLoop = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				}
				else 
				{
					bottomLoop = true;
				}
			} 
			else 
			{
				bottomLoop = true;
			}


			//左右 
			if (EmptyTiles [indexNumber].indCol > 1 && EmptyTiles [indexNumber].indCol < 5) 
			{
				// This uses the same bounds as the row test, applied to columns 2 to 4 and to the
				// tiles left and right of the candidate.
				if (AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol + 1].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol - 1].Number == randomNumber) 
				{
					leftLoop = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				}
				else 
				{
					leftLoop = true;
				}
			} 
			else 
			{
				leftLoop = true;
			}

			//右左
			if (EmptyTiles [indexNumber].indCol < 4) {
				// This flag guards the two tiles to the right of the candidate, while
				// rightLoopSecond below guards the two to the left. Columns 1 to 3 keep indCol + 2
				// at 5 or less.
				if (AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol + 1].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol + 2].Number == randomNumber) 
				{
					leftLoopSecond = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				}
				else 
				{
					leftLoopSecond = true;
				}
			} 
			else 
			{
				leftLoopSecond = true;
			}


			//左右外
			if (EmptyTiles [indexNumber].indCol > 2) {
				// Columns 3 to 5 keep indCol - 2 at 1 or more.
				if (AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol -1].Number == randomNumber && AllTiles [EmptyTiles [indexNumber].indRow, EmptyTiles [indexNumber].indCol -2].Number == randomNumber) {
					rightLoopSecond = false;
					indexNumber = Random.Range (0, EmptyTiles.Count);
				} else {
					rightLoopSecond = true;
				}
			}
			else 
			{
				rightLoopSecond = true;
			}

			// The cap bounds the work when no empty tile can avoid a line, for example when every
			// empty tile sits between two tiles holding randomNumber. After ten passes the last
			// candidate is used even if it completes a line.
			loopcount++;
			if (loopcount == 10)
			{
				topLoop = true;
				topLoopSecond = true;
				bottomLoop = true;
				leftLoop = true;
				leftLoopSecond = true;
				rightLoopSecond = true;
			}
		}

		// transitionIndexNumber keeps the final index, which is a position in EmptyTiles rather
		// than a row and column of AllTiles.
		transitionIndexNumber = indexNumber;
		EmptyTiles[indexNumber].appearActive = true;
		EmptyTiles [indexNumber].Number = randomNumber;
		EmptyTiles [indexNumber].PlayAppearAnimation ();
		// firstGenerate selects which of the two SoundManager clips plays. This method only reads
		// the flag and never clears it.
		if (firstGenerate) {
			SoundManager.instance.PlaySingle (1);
		} else {
			SoundManager.instance.PlaySingle (2);
		}

	}

	/// <summary>
	/// Looks up the ScrollRect on this GameObject on every call and switches the component on or
	/// off. GetComponent returns null when no ScrollRect is attached, and the call then throws.
	/// </summary>
	public void ScrollRectActive(bool active)
	{
		GetComponent<ScrollRect> ().enabled = active;
	}


	/// <summary>
	/// Takes the swipe direction and the row and column of the touched tile. row is used only for
	/// Left and Right and column only for Up and Down; any other direction does nothing beyond the
	/// turn bookkeeping.
	/// </summary>
	public void Move(MoveDirection md,int row,int column)
	{
		// preTurnCount rises on every call, so the numbers are recorded only on a call where it
		// still equals TurnCount, and later calls skip recording until TurnCount catches up. Even
		// turns go to OldRecordNumbers and odd turns to RecordNumbers(false), so the two
		// alternate.
		if (preTurnCount == TurnCount) {
			if (TurnCount % 2 == 0) {
				OldRecordNumbers ();
			} else {
				RecordNumbers (false);
			}
		}



		preTurnCount++;

		if (md == MoveDirection.Left || md == MoveDirection.Right) {
			// Horizontal drags are allowed only on the StartGame and TutorialLevelSecond screens.
			// The vertical branch below uses TutorialLevelFirst instead of TutorialLevelSecond.
			if (activeScreen==ScreenTypes.StartGame || activeScreen==ScreenTypes.TutorialLevelSecond) {
				tileScroll.vertical = false;
				tileScroll.horizontal = true;
				// Only columns 1 to 5 are inspected. Columns 0 and 6 are the edge tiles that the
				// wrap copies fill, and this loop never sets isdragging[0] or isdragging[6].
				for (int j = 1; j < 6; j++) {
					if (AllTiles [row, j].Number != 0) {
						isdragging [j] = true;
					}
				}
				// If the row holds no nonzero tile there is nothing to slide, so both move flags
				// and both scroll axes are switched off, undoing the axis that was set just above.
				if (!isdragging [0] && !isdragging [1] && !isdragging [2] && !isdragging [3] && !isdragging [4] && !isdragging [5] && !isdragging [6]) {
					downUpMove = false;
					leftRightMove = false;
					tileScroll.vertical = false;
					tileScroll.horizontal = false;
				} else {
					// All seven tiles of the row, including the edge tiles 0 and 6, are reparented
					// under scrollObject so they move together. The false argument to SetParent
					// keeps each tile's local position, rotation and scale rather than its world
					// placement. isdragging is also cleared here so the next call starts fresh.
					for (int i = 0; i < 7; i++) {
						moveImages [i] = AllTiles [row, i].GetComponent<Image> ();
						if(i==0 || i==6){
							moveImages [i].gameObject.SetActive (true);
						}
						AllTiles [row, i].transform.SetParent (scrollObject.transform, false);
						isdragging [i] = false;
					}
					downUpMove = false;
					leftRightMove = true;
					// The edge tiles get wrap-around copies, index 0 from index 5 and index 6 from
					// index 1, so a slide shows the opposite end coming in. For example, a row of
					// 1, 2, 3, 4, 5 in columns 1 to 5 becomes 5, 1, 2, 3, 4, 5, 1 across indices 0
					// to 6.
					moveImages [0].GetComponent<Tile> ().jokerCount = moveImages [5].GetComponent<Tile> ().jokerCount;
					moveImages [6].GetComponent<Tile> ().jokerCount = moveImages [1].GetComponent<Tile> ().jokerCount;
					moveImages [0].GetComponent<Tile> ().Number = moveImages [5].GetComponent<Tile> ().Number;
					moveImages [6].GetComponent<Tile> ().Number = moveImages [1].GetComponent<Tile> ().Number;
				}
			}
				
		} else if (md == MoveDirection.Up || md == MoveDirection.Down) {
			if (activeScreen==ScreenTypes.StartGame || activeScreen==ScreenTypes.TutorialLevelFirst) {
				tileScroll.horizontal = false;
				tileScroll.vertical = true;
				// These are the same steps as the horizontal case, applied to rows 1 to 5 of the
				// touched column.
				for (int i = 1; i < 6; i++) {
					if (AllTiles [i, column].Number != 0) {
						isdragging [i] = true;
					}
				}
				if (!isdragging [0] && !isdragging [1] && !isdragging [2] && !isdragging [3] && !isdragging [4] && !isdragging [5] && !isdragging [6]) {
					downUpMove = false;
					leftRightMove = false;
					tileScroll.vertical = false;
					tileScroll.horizontal = false;
				} else {
					for (int i = 0; i < 7; i++) {
						moveImages [i] = AllTiles [i, column].GetComponent<Image> ();
						if(i==0 || i==6){
							moveImages [i].gameObject.SetActive (true);
						}
						AllTiles [i, column].transform.SetParent (scrollObject.transform, false);
						isdragging [i] = false;
					}
					leftRightMove = false;
					downUpMove = true;
					// The column's edge tiles take wrap copies in the same way: index 0 from index
					// 5 and index 6 from index 1, with jokerCount and Number copied together.
					moveImages [0].GetComponent<Tile> ().jokerCount = moveImages [5].GetComponent<Tile> ().jokerCount;
					moveImages [6].GetComponent<Tile> ().jokerCount = moveImages [1].GetComponent<Tile> ().jokerCount;
					moveImages [0].GetComponent<Tile> ().Number = moveImages [5].GetComponent<Tile> ().Number;
					moveImages [6].GetComponent<Tile> ().Number = moveImages [1].GetComponent<Tile> ().Number;
				}

			}
		}
	}
}
