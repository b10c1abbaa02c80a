/*
 * Runs a seven-slot daily login gift and once-a-day Facebook and video rewards, keyed on a
 * whole-day number built from a web time service's timestamp and kept in PlayerPrefs. Awake seeds
 * the stored keys and loads ad unit IDs into ReklamScript. Each public gift method sets one flag
 * and starts TimeCheck, whose reply reaches TimeProcessjson; the flag there picks between granting
 * today's gift in GiftAnimation, repainting claimed slots in StartTimeCounter, and recording a
 * reward's claim day. When the time request fails, stored slots are only repainted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class WebTextFileChecker : MonoBehaviour
{

    /// <summary>
    /// Set to the latest instance in Awake, so other scripts reach the component through this
    /// static field.
    /// </summary>
    public static WebTextFileChecker instance;

    /// <summary>
    /// Backing value for DayValue. Only the setter writes it, so the getter returns 0 until
    /// DayValue is first assigned in this session.
    /// </summary>
    int daysValue;

    int timeHour;
    int timeMinute;

    int day;

    /// <summary>
    /// Whole days since the Unix epoch from the last main-menu time reply, 0 until one arrives. It
    /// is compared with the stored LoginDay, Day, FBLoginDay and VideoLoginDay.
    /// </summary>
    int loginDay;
    int fbLoginDay;
    int videoLoginDay;

    float timeSecond;

    bool freeBtnActive;

    bool timeActive;

    public Button inviteBTN;
    public Button dailyGiftBTN;
    public Text timeCounterText;

    public Image advertIMG;

    /// <summary>
    /// The three gift arrays share one indexing: 0 is the cycle's opening slot (SeventhDayValue)
    /// and 1 to 6 match FirstDayValue to SixthDayValue, so each array needs at least seven entries.
    /// The first child of each giftValue object must carry a Text.
    /// </summary>
    public Animator[] giftAnimator;
    public GameObject[] giftCheck;
    public GameObject[] giftValue;

    /// <summary>
    /// Set by StartGift and cleared by TimeProcessjson. While it is set, that reply repaints slots
    /// through StartTimeCounter(0) instead of granting a gift.
    /// </summary>
    public bool firstStart;

    /// <summary>
    /// Set by ButtonGift. It routes the next main-menu reply to StartTimeCounter(1).
    /// </summary>
    bool buttonStart;

    /// <summary>
    /// Request flags for FbGift and VideoGift. While either is set, TimeProcessjson skips the
    /// main-menu branch and stores the current day under that reward's key instead.
    /// </summary>
    bool fbActive;
    bool videoActive;

    /// <summary>
    /// Writing 0 starts a new cycle at 50, and any other value is added to the stored DailyValue.
    /// Either way the result is saved and added to GameManager's giftGoldValue.
    /// </summary>
    public int DayValue
    {
        set
        {
            if (value != 0)
            {
                daysValue = PlayerPrefs.GetInt("DailyValue");
                daysValue += value;
            }
            else
            {

                daysValue = value + 50;
            }

            PlayerPrefs.SetInt("DailyValue", daysValue);

            // The whole running total is added here, not the increment. With 100 stored, assigning
            // 50 saves 150 and adds 150 to giftGoldValue.
            GameManager.instance.giftGoldValue += PlayerPrefs.GetInt("DailyValue");
        }

        get
        {
            return daysValue;
        }

    }

    /// <summary>
    /// Seeding the keys with 0 makes a first launch compare as having no claimed day. The seven
    /// slot values are seeded together whenever FirstDayValue is absent. Day is left unset so
    /// GiftAnimation can seed it with the first fetched day.
    /// </summary>
    public void Awake()
    {
        instance = this;

        if (!PlayerPrefs.HasKey("DailyValue"))
            PlayerPrefs.SetInt("DailyValue", 0);

        if (!PlayerPrefs.HasKey("LoginDay"))
            PlayerPrefs.SetInt("LoginDay", 0);

        if (!PlayerPrefs.HasKey("FBLoginDay"))
            PlayerPrefs.SetInt("FBLoginDay", 0);

        if (!PlayerPrefs.HasKey("VideoLoginDay"))
            PlayerPrefs.SetInt("VideoLoginDay", 0);

        if (!PlayerPrefs.HasKey("FirstDayValue"))
        {
            PlayerPrefs.SetInt("FirstDayValue", 0);
            PlayerPrefs.SetInt("SecondDayValue", 0);
            PlayerPrefs.SetInt("ThirdDayValue", 0);
            PlayerPrefs.SetInt("FourthDayValue", 0);
            PlayerPrefs.SetInt("FifthDayValue", 0);
            PlayerPrefs.SetInt("SixthDayValue", 0);
            PlayerPrefs.SetInt("SeventhDayValue", 0);

        }

        StartCoroutine(Check());

    }

    /// <summary>
    /// StartGift, FbGift, VideoGift and ButtonGift each set one flag and then start a new
    /// TimeCheck. That flag selects the branch TimeProcessjson takes once the time reply arrives.
    /// </summary>
    public void StartGift()
    {

        firstStart = true;
        StopCoroutine(TimeCheck());

        StartCoroutine(TimeCheck());

    }


    public void FbGift()
    {
        fbActive = true;
        StopCoroutine(TimeCheck());

        StartCoroutine(TimeCheck());
    }

    public void VideoGift()
    {
        videoActive = true;
        StopCoroutine(TimeCheck());

        StartCoroutine(TimeCheck());
    }

    public void ButtonGift()
    {

        buttonStart = true;
        StopCoroutine(TimeCheck());

        StartCoroutine(TimeCheck());

    }


    /// <summary>
    /// Loads ad unit IDs from a remote JSON file into ReklamScript. On a request error, the fixed
    /// IDs below are assigned instead, so ReklamScript.instance must exist by the time the reply
    /// arrives.
    /// </summary>
    public IEnumerator Check()
    {
        WWW w = new WWW("http://files.gamehost.example/game.txt");
        yield return w;
        if (w.error != null)
        {
            ReklamScript.instance.bannerID = "YOUR_BANNER_AD_UNIT_ID";
            ReklamScript.instance.interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            ReklamScript.instance.rewardedID = "YOUR_REWARDED_AD_UNIT_ID";

        }
        else
            Processjson(w.text);
    }

    /// <summary>
    /// Expects a JSON object with androidbanner, androidinertial and androidrewarded keys. Each
    /// value is converted with ToString.
    /// </summary>
    void Processjson(string jsonString)
    {

        JsonData data = JsonMapper.ToObject(jsonString);

        ReklamScript.instance.bannerID = data["androidbanner"].ToString();

        ReklamScript.instance.interstitialID = data["androidinertial"].ToString();

        ReklamScript.instance.rewardedID = data["androidrewarded"].ToString();

    }

    /// <summary>
    /// Fetches the current timestamp. On failure no day can be computed, so this only repaints
    /// slots whose stored value is non-zero as claimed; it grants nothing and writes nothing.
    /// </summary>
    public IEnumerator TimeCheck()
    {

        WWW w = new WWW("http://api.timezonedb.com/?zone=Europe/Istanbul&format=json&key=YOUR_TIMEZONEDB_KEY");

        yield return w;

        if (w.error != null)
        {

            if (PlayerPrefs.GetInt("FirstDayValue") != 0)
            {

                giftCheck[1].SetActive(true);
                giftAnimator[1].gameObject.SetActive(false);
                giftValue[1].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FirstDayValue").ToString();
                giftValue[1].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SecondDayValue") != 0)
            {
                giftCheck[2].SetActive(true);
                giftAnimator[2].gameObject.SetActive(false);
                giftValue[2].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SecondDayValue").ToString();
                giftValue[2].SetActive(true);

            }

            if (PlayerPrefs.GetInt("ThirdDayValue") != 0)
            {
                giftCheck[3].SetActive(true);

                giftAnimator[3].gameObject.SetActive(false);
                giftValue[3].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("ThirdDayValue").ToString();
                giftValue[3].SetActive(true);
            }

            if (PlayerPrefs.GetInt("FourthDayValue") != 0)
            {
                giftCheck[4].SetActive(true);
                giftAnimator[4].gameObject.SetActive(false);
                giftValue[4].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FourthDayValue").ToString();
                giftValue[4].SetActive(true);

            }

            if (PlayerPrefs.GetInt("FifthDayValue") != 0)
            {
                giftCheck[5].SetActive(true);
                giftAnimator[5].gameObject.SetActive(false);
                giftValue[5].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FifthDayValue").ToString();
                giftValue[5].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SixthDayValue") != 0)
            {
                giftCheck[6].SetActive(true);
                giftAnimator[6].gameObject.SetActive(false);
                giftValue[6].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SixthDayValue").ToString();
                giftValue[6].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SeventhDayValue") != 0)
            {
                giftCheck[0].SetActive(true);
                giftAnimator[0].gameObject.SetActive(false);
                giftValue[0].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SeventhDayValue").ToString();
                giftValue[0].SetActive(true);

            }
        }
        else
            TimeProcessjson(w.text);
    }

    /// <summary>
    /// One branch runs per reply. The main-menu branch needs both reward flags clear, and after it
    /// fbActive is checked before videoActive. Outside the main menu with neither reward flag set,
    /// the reply changes nothing.
    /// </summary>
    void TimeProcessjson(string jsonString)
    {

        JsonData data = JsonMapper.ToObject(jsonString);

        if (GameManager.instance.activeScreen == ScreenTypes.MainMenu && !fbActive && !videoActive)
        {
            // Days since 1970 on the zone's clock, so day differences run on across months.
            loginDay = (int)(UnixTimeStampToDateTime(double.Parse(data["timestamp"].ToString())) - UnixTimeStampToDateTime(0)).TotalDays;

            // A plain reply grants today's gift. firstStart or buttonStart repaint slots instead;
            // if both are set, counter 0 runs first and then counter 1.
            if (!firstStart && !buttonStart)
            {
                StopCoroutine(GiftAnimation());

                StartCoroutine(GiftAnimation());
            }
            else if (firstStart)
            {
                firstStart = false;

                StartTimeCounter(0);
            }

            if (buttonStart)
            {
                buttonStart = false;
                StartTimeCounter(1);

            }

            // The buttons re-enable once the day differs from the last claimed day, for example
            // FBLoginDay 19000 against loginDay 19001. An earlier differing day also counts.
            if (loginDay != PlayerPrefs.GetInt("FBLoginDay"))
            {

                UIManager.instance.FbButtonsActive();
            }
            else
            {

                UIManager.instance.FbButtonsPassive();
            }


            if (loginDay != PlayerPrefs.GetInt("VideoLoginDay"))
            {
                // A new day also resets ApplovinManager's video count to 0 before the video button
                // is enabled.
                ApplovinManager.instance.VideoCount = 0;
                UIManager.instance.VideoActive();
            }
            else
            {
                UIManager.instance.VideoPassive();
            }
        }
        else if(fbActive)
        {
            // Storing the claim day makes the next main-menu reply mark the Facebook buttons
            // passive until the day number changes.
            fbLoginDay = (int)(UnixTimeStampToDateTime(double.Parse(data["timestamp"].ToString())) - UnixTimeStampToDateTime(0)).TotalDays;

            PlayerPrefs.SetInt("FBLoginDay", fbLoginDay);

            fbActive = false;
        }
        else if(videoActive)
        {

            // Same as the Facebook branch, for the video reward's key.
            videoLoginDay = (int)(UnixTimeStampToDateTime(double.Parse(data["timestamp"].ToString())) - UnixTimeStampToDateTime(0)).TotalDays;

            PlayerPrefs.SetInt("VideoLoginDay", videoLoginDay);
            videoActive = false;
        }
        
    }

    /// <summary>
    /// For example, 90000 seconds is the epoch plus 1 day and 1 hour. Subtracting
    /// UnixTimeStampToDateTime(0) gives TotalDays of about 1.04, which the callers' int cast
    /// truncates to 1.
    /// </summary>
    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp);
        return dtDateTime;
    }

    /// <summary>
    /// Index 0 acts only on a new day and then plays StartGiftBlur. Any other index repaints
    /// whatever the day and starts another TimeCheck. Both callers clear their flag first, so that
    /// follow-up reply reaches GiftAnimation when the main menu is active.
    /// </summary>
    public void StartTimeCounter(int _index)
    {
        // Logs the FreeMenu screen only when a GoogleAnalyticsV3 instance exists.
        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogScreen("FreeMenu");
        }


        if (_index == 0)
        {
            if (loginDay != PlayerPrefs.GetInt("LoginDay"))
            {
                // A gap from the cycle start Day of 7 or more, or of exactly 0, means a new cycle,
                // so all slots are cleared before repainting. With Day 100, loginDay 107 clears
                // them and loginDay 103 keeps them.
                if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) >= 7 || Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 0)
                {
                    PlayerPrefs.SetInt("FirstDayValue", 0);
                    PlayerPrefs.SetInt("SecondDayValue", 0);
                    PlayerPrefs.SetInt("ThirdDayValue", 0);
                    PlayerPrefs.SetInt("FourthDayValue", 0);
                    PlayerPrefs.SetInt("FifthDayValue", 0);
                    PlayerPrefs.SetInt("SixthDayValue", 0);
                    PlayerPrefs.SetInt("SeventhDayValue", 0);
                }

                if (PlayerPrefs.GetInt("FirstDayValue") != 0)
                {

                    giftCheck[1].SetActive(true);
                    giftAnimator[1].gameObject.SetActive(false);
                    giftValue[1].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FirstDayValue").ToString();
                    giftValue[1].SetActive(true);

                }

                if (PlayerPrefs.GetInt("SecondDayValue") != 0)
                {
                    giftCheck[2].SetActive(true);
                    giftAnimator[2].gameObject.SetActive(false);
                    giftValue[2].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SecondDayValue").ToString();
                    giftValue[2].SetActive(true);

                }

                if (PlayerPrefs.GetInt("ThirdDayValue") != 0)
                {
                    giftCheck[3].SetActive(true);

                    giftAnimator[3].gameObject.SetActive(false);
                    giftValue[3].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("ThirdDayValue").ToString();
                    giftValue[3].SetActive(true);
                }

                if (PlayerPrefs.GetInt("FourthDayValue") != 0)
                {
                    giftCheck[4].SetActive(true);
                    giftAnimator[4].gameObject.SetActive(false);
                    giftValue[4].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FourthDayValue").ToString();
                    giftValue[4].SetActive(true);

                }

                if (PlayerPrefs.GetInt("FifthDayValue") != 0)
                {
                    giftCheck[5].SetActive(true);
                    giftAnimator[5].gameObject.SetActive(false);
                    giftValue[5].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FifthDayValue").ToString();
                    giftValue[5].SetActive(true);

                }

                if (PlayerPrefs.GetInt("SixthDayValue") != 0)
                {
                    giftCheck[6].SetActive(true);
                    giftAnimator[6].gameObject.SetActive(false);
                    giftValue[6].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SixthDayValue").ToString();
                    giftValue[6].SetActive(true);

                }

                if (PlayerPrefs.GetInt("SeventhDayValue") != 0)
                {
                    giftCheck[0].SetActive(true);
                    giftAnimator[0].gameObject.SetActive(false);
                    giftValue[0].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SeventhDayValue").ToString();
                    giftValue[0].SetActive(true);

                }

                StopCoroutine(StartGiftBlur());

                StartCoroutine(StartGiftBlur());


            }

        }
        else
        {



            if (loginDay != PlayerPrefs.GetInt("LoginDay"))
            {
                // Same new-cycle reset as index 0, but the repaint below runs even when loginDay
                // equals LoginDay.
                if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) >= 7 || Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 0)
                {
                    PlayerPrefs.SetInt("FirstDayValue", 0);
                    PlayerPrefs.SetInt("SecondDayValue", 0);
                    PlayerPrefs.SetInt("ThirdDayValue", 0);
                    PlayerPrefs.SetInt("FourthDayValue", 0);
                    PlayerPrefs.SetInt("FifthDayValue", 0);
                    PlayerPrefs.SetInt("SixthDayValue", 0);
                    PlayerPrefs.SetInt("SeventhDayValue", 0);
                }
            }

            if (PlayerPrefs.GetInt("FirstDayValue") != 0)
            {

                giftCheck[1].SetActive(true);
                giftAnimator[1].gameObject.SetActive(false);
                giftValue[1].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FirstDayValue").ToString();
                giftValue[1].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SecondDayValue") != 0)
            {
                giftCheck[2].SetActive(true);
                giftAnimator[2].gameObject.SetActive(false);
                giftValue[2].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SecondDayValue").ToString();
                giftValue[2].SetActive(true);

            }

            if (PlayerPrefs.GetInt("ThirdDayValue") != 0)
            {
                giftCheck[3].SetActive(true);

                giftAnimator[3].gameObject.SetActive(false);
                giftValue[3].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("ThirdDayValue").ToString();
                giftValue[3].SetActive(true);
            }

            if (PlayerPrefs.GetInt("FourthDayValue") != 0)
            {
                giftCheck[4].SetActive(true);
                giftAnimator[4].gameObject.SetActive(false);
                giftValue[4].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FourthDayValue").ToString();
                giftValue[4].SetActive(true);

            }

            if (PlayerPrefs.GetInt("FifthDayValue") != 0)
            {
                giftCheck[5].SetActive(true);
                giftAnimator[5].gameObject.SetActive(false);
                giftValue[5].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("FifthDayValue").ToString();
                giftValue[5].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SixthDayValue") != 0)
            {
                giftCheck[6].SetActive(true);
                giftAnimator[6].gameObject.SetActive(false);
                giftValue[6].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SixthDayValue").ToString();
                giftValue[6].SetActive(true);

            }

            if (PlayerPrefs.GetInt("SeventhDayValue") != 0)
            {
                giftCheck[0].SetActive(true);
                giftAnimator[0].gameObject.SetActive(false);
                giftValue[0].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("SeventhDayValue").ToString();
                giftValue[0].SetActive(true);

            }

            // Starts another time request; with buttonStart already cleared, a main-menu reply
            // grants through GiftAnimation.
            StopCoroutine(TimeCheck());
            StartCoroutine(TimeCheck());
        }
    }

    public void TakeFreeCoins()
    {

        GameManager.instance.Gold = 50;
    }


    public void LoadImage()
    {
        StartCoroutine(RealLoadImage());
    }

    public void StopTimeCounter()
    {
        timeActive = false;
    }

    /// <summary>
    /// Grants at most one gift per day number, after a 0.3 s wait. On the first run, Day is seeded
    /// with loginDay, which gives a gap of 0 and so opens a new cycle.
    /// </summary>
    IEnumerator GiftAnimation()
    {

        yield return new WaitForSeconds(.3f);
        if (!PlayerPrefs.HasKey("Day"))
            PlayerPrefs.SetInt("Day", loginDay);

        if (loginDay != PlayerPrefs.GetInt("LoginDay"))
        {
            // New cycle: DailyValue restarts at 50, slot 0 opens, Day moves to today, and slots 1
            // to 6 are cleared.
            if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) >= 7 || Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 0)
            {
                DayValue = 0;

                

                giftAnimator[0].GetComponent<Gift>().particulActive = true;
                giftAnimator[0].SetTrigger("OpenGift");
                giftValue[0].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                giftValue[0].SetActive(true);

                GameManager.instance.giftGold = true;

                PlayerPrefs.SetInt("Day", loginDay);
                PlayerPrefs.SetInt("LoginDay", loginDay);

                // The opening gift is stored under SeventhDayValue, which matches slot 0.
                PlayerPrefs.SetInt("SeventhDayValue", PlayerPrefs.GetInt("DailyValue"));

                PlayerPrefs.SetInt("FirstDayValue", 0);
                PlayerPrefs.SetInt("SecondDayValue", 0);
                PlayerPrefs.SetInt("ThirdDayValue", 0);
                PlayerPrefs.SetInt("FourthDayValue", 0);
                PlayerPrefs.SetInt("FifthDayValue", 0);
                PlayerPrefs.SetInt("SixthDayValue", 0);

            }
            else
            {

                // Continuing cycle: DailyValue grows by 50 and the slot at the gap opens. For
                // example, a new cycle gives 50 and gap 1 gives 100; a next login at gap 3 gives
                // 150 in slot 3, leaving slot 2 empty. Mathf.Abs makes a loginDay earlier than Day
                // count the same as a later one.
                DayValue = 50;

                if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 1)
                {

                    giftAnimator[1].GetComponent<Gift>().particulActive = true;
                    giftAnimator[1].SetTrigger("OpenGift");
                    giftValue[1].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[1].SetActive(true);

                    PlayerPrefs.SetInt("FirstDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;

                }
                else if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 2)
                {
                    giftAnimator[2].GetComponent<Gift>().particulActive = true;
                    giftAnimator[2].SetTrigger("OpenGift");
                    giftValue[2].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[2].SetActive(true);
                    PlayerPrefs.SetInt("SecondDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;

                }
                else if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 3)
                {
                    giftAnimator[3].GetComponent<Gift>().particulActive = true;
                    giftAnimator[3].SetTrigger("OpenGift");
                    giftValue[3].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[3].SetActive(true);
                    PlayerPrefs.SetInt("ThirdDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;

                }
                else if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 4)
                {
                    giftAnimator[4].GetComponent<Gift>().particulActive = true;

                    giftAnimator[4].SetTrigger("OpenGift");
                    giftValue[4].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[4].SetActive(true);
                    PlayerPrefs.SetInt("FourthDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;

                }
                else if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 5)
                {
                    giftAnimator[5].GetComponent<Gift>().particulActive = true;
                    giftAnimator[5].SetTrigger("OpenGift");
                    giftValue[5].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[5].SetActive(true);
                    PlayerPrefs.SetInt("FifthDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;



                }
                else if (Mathf.Abs(PlayerPrefs.GetInt("Day") - loginDay) == 6)
                {
                    giftAnimator[6].GetComponent<Gift>().particulActive = true;
                    giftAnimator[6].SetTrigger("OpenGift");
                    giftValue[6].transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("DailyValue").ToString();
                    giftValue[6].SetActive(true);
                    PlayerPrefs.SetInt("SixthDayValue", PlayerPrefs.GetInt("DailyValue"));
                    GameManager.instance.giftGold = true;

                }

                // LoginDay is written for any gap here, so a second reply on the same day takes
                // neither branch.
                PlayerPrefs.SetInt("LoginDay", loginDay);

            }
        }

    }
    /// <summary>
    /// Downloads an image and builds a sprite from a fixed 481 by 854 rectangle at the texture's
    /// lower-left corner, with the pivot at zero. The texture must be at least that size.
    /// </summary>
    IEnumerator RealLoadImage()
    {
        string url = "http://files.gamehost.example/blackhole.png";

        WWW imageURLWWW = new WWW(url);
        yield return imageURLWWW;
        if (imageURLWWW.texture != null)
        {
            advertIMG.sprite = Sprite.Create(imageURLWWW.texture, new Rect(0, 0, 481, 854), Vector2.zero);
        }

        yield return null;


    }

    /// <summary>
    /// Turns the blur on and waits 0.2 s before BlurSaveScreen and the free-panel animation. It
    /// then starts another TimeCheck, whose reply grants through GiftAnimation on the main menu
    /// because the start flags are already cleared.
    /// </summary>
    IEnumerator StartGiftBlur()
    {
        BlurEffect.instance.BlurActive();
        yield return new WaitForSeconds(.2f);
        BlurEffect.instance.BlurSaveScreen(5);
        UIManager.instance.FreePanelAnim();
        StopCoroutine(TimeCheck());
        StartCoroutine(TimeCheck());
    }
}
