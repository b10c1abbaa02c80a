/*
 * Keeps one persistent instance that, outside the editor, activates the Play Games platform, signs
 * the player in and marks each already-earned achievement in a 62-slot flag array. Scores and
 * levels go to two leaderboards, and achievements are advanced or unlocked by id together with
 * their slot index. Each of these calls does nothing while the user is not authenticated. A slot
 * already true blocks further unlock requests, and after a successful request the achievement list
 * is reloaded to set the slot once the service reports it complete. A coroutine started in Awake
 * moves from the splash screen to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
public class GameServiceController : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first instance to wake; later copies destroy their game object, so other
    /// scripts such as Joker reach the service through this field.
    /// </summary>
    public static GameServiceController instance;
    public WebTextFileChecker webTextFileChecker;
    /// <summary>
    /// One flag per achievement, set true once the service reports it complete; the slot-to-id
    /// mapping is the chain in ConnectGooglePlayGames, and callers must pass an index in 0..61 or
    /// the array access throws.
    /// </summary>
    public bool[] achCompleted = new bool[62];
    void Awake()
    {
        // Only the first instance is stored and kept across scene loads; any later copy destroys
        // its own game object.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        // In the editor neither sign-in nor the splash-to-menu coroutine runs, so every method
        // below that checks authentication does nothing there.
        if (!Application.isEditor)
        {
            StopCoroutine(MainMenuActive());
            StartCoroutine(MainMenuActive());
            // Activation makes Play Games the active Social platform, which has to happen before
            // Authenticate so the Social calls below reach the Play Games service.
            PlayGamesPlatform.Activate();
            ConnectGooglePlayGames();
        }
    }


    /// <summary>
    /// Signs in asynchronously; on success it marks achievements as usable in GameManager and loads
    /// the player's achievement list once to seed achCompleted. A failed sign-in changes nothing.
    /// </summary>
    void ConnectGooglePlayGames()
    {
        // The callback runs later, so achCompleted can still be all false when the first unlock
        // requests arrive; those requests are then still sent.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                GameManager.instance.achActive = true;
                // Now that we're successfully authenticated, we can use most of the methods:
                Social.LoadAchievements(achievements =>
                 {
                     // Only completed achievements set a flag, flags are only ever set to true
                     // here, and ids not in the chain are ignored; an empty list leaves every flag
                     // unchanged.
                     if (achievements.Length > 0)
                         foreach (IAchievement achievement in achievements)

                             if (achievement.completed)
                             {
                                 // Slots: 0–4 score, 5–40 level in the order listed here (not
                                 // sorted by level number), 41–45 joker, 46–61 farming. Callers
                                 // pass these same indices, for example Joker uses 41 with
                                 // joker_2, so the mapping and every caller must change together.
                                 if (achievement.id == GPGSIds.achievement_score_10)
                                     achCompleted[0] = true;
                                 else if (achievement.id == GPGSIds.achievement_score_15)
                                     achCompleted[1] = true;
                                 else if (achievement.id == GPGSIds.achievement_score_20)
                                     achCompleted[2] = true;
                                 else if (achievement.id == GPGSIds.achievement_score_25)
                                     achCompleted[3] = true;
                                 else if (achievement.id == GPGSIds.achievement_score_50)
                                     achCompleted[4] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_3)
                                     achCompleted[5] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_8)
                                     achCompleted[6] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_17)
                                     achCompleted[7] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_24)
                                     achCompleted[8] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_43)
                                     achCompleted[9] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_4)
                                     achCompleted[10] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_9)
                                     achCompleted[11] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_18)
                                     achCompleted[12] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_25)
                                     achCompleted[13] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_44)
                                     achCompleted[14] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_5)
                                     achCompleted[15] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_10)
                                     achCompleted[16] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_19)
                                     achCompleted[17] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_26)
                                     achCompleted[18] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_45)
                                     achCompleted[19] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_6)
                                     achCompleted[20] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_13)
                                     achCompleted[21] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_20)
                                     achCompleted[22] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_27)
                                     achCompleted[23] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_46)
                                     achCompleted[24] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_11)
                                     achCompleted[25] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_14)
                                     achCompleted[26] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_21)
                                     achCompleted[27] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_28)
                                     achCompleted[28] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_47)
                                     achCompleted[29] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_12)
                                     achCompleted[30] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_15)
                                     achCompleted[31] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_22)
                                     achCompleted[32] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_29)
                                     achCompleted[33] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_48)
                                     achCompleted[34] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_30)
                                     achCompleted[35] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_31)
                                     achCompleted[36] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_32)
                                     achCompleted[37] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_33)
                                     achCompleted[38] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_34)
                                     achCompleted[39] = true;
                                 else if (achievement.id == GPGSIds.achievement_level_49)
                                     achCompleted[40] = true;
                                 else if (achievement.id == GPGSIds.achievement_joker_2)
                                     achCompleted[41] = true;
                                 else if (achievement.id == GPGSIds.achievement_joker_5)
                                     achCompleted[42] = true;
                                 else if (achievement.id == GPGSIds.achievement_joker_10)
                                     achCompleted[43] = true;
                                 else if (achievement.id == GPGSIds.achievement_joker_20)
                                     achCompleted[44] = true;
                                 else if (achievement.id == GPGSIds.achievement_joker_25)
                                     achCompleted[45] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_5)
                                     achCompleted[46] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_15)
                                     achCompleted[47] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_25)
                                     achCompleted[48] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_50)
                                     achCompleted[49] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_10)
                                     achCompleted[50] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_20)
                                     achCompleted[51] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_30)
                                     achCompleted[52] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_40)
                                     achCompleted[53] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_50_2)
                                     achCompleted[54] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_60)
                                     achCompleted[55] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_70)
                                     achCompleted[56] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_80)
                                     achCompleted[57] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_90)
                                     achCompleted[58] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_100)
                                     achCompleted[59] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_200)
                                     achCompleted[60] = true;
                                 else if (achievement.id == GPGSIds.achievement_farming_250)
                                     achCompleted[61] = true;
                             }
                 });
            }
            else
            {

            }
        });
    }

    /// <summary>
    /// Opens the high-score leaderboard screen; does nothing when the user is not signed in.
    /// </summary>
    public void OpenLeaderboardsScore()
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_hioscores);
    }
    /// <summary>
    /// Opens the platform's achievement list; skipped when not signed in.
    /// </summary>
    public void OpenAchievements()
    {
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();
    }
    /// <summary>
    /// Submits a score to the high-score leaderboard; the callback ignores the result, so a failed
    /// submission is neither retried nor reported.
    /// </summary>
    public void ReportScore(int score)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(score, GPGSIds.leaderboard_hioscores, (bool success) =>
            {
            });
    }
    /// <summary>
    /// Posts the player's level as a score on the separate level leaderboard, also without checking
    /// the result.
    /// </summary>
    public void ReportLevel(int level)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(level, GPGSIds.leaderboard_playerlevels, (bool success) =>
            {
            });
    }

    /// <summary>
    /// Reloads the full achievement list and sets the slot for the given id only when the service
    /// reports it completed. For an incremental achievement that still needs more steps the slot
    /// stays false, so later UnlockAchievement calls keep sending increments.
    /// </summary>
    void AchievementControl(string _achStr, int _achOrder, int _achCore)
    {
        Social.LoadAchievements(achievements =>
            {
                if (achievements.Length > 0)
                    foreach (IAchievement achievement in achievements)
                        if (achievement.id == _achStr)
                            if (achievement.completed)
                                if (!achCompleted[_achOrder])
                                {
                                    achCompleted[_achOrder] = true;
                                }
            });
    }
    /// <summary>
    /// Advances an incremental achievement by one step. The call is skipped when not signed in or
    /// when the slot is already true; after a successful increment AchievementControl refreshes the
    /// slot from the service.
    /// </summary>
    public void UnlockAchievement(string _achID, int _achValue, int _core)
    {
        if (Social.localUser.authenticated)
            if (!achCompleted[_achValue])
                PlayGamesPlatform.Instance.IncrementAchievement(_achID, 1, (bool success) =>
                 {
                     if (success)
                         AchievementControl(_achID, _achValue, _core);
                 });
    }
    /// <summary>
    /// Unlocks a one-shot achievement by reporting 100 percent progress, under the same sign-in and
    /// slot checks as UnlockAchievement, then refreshes the slot on success.
    /// </summary>
    public void StaticUnlockAchievement(string _achID, int _achValue, int _core)
    {
        if (Social.localUser.authenticated)
            if (!achCompleted[_achValue])
                Social.ReportProgress(_achID, 100f, (bool success) =>
                  {
                      if (success)
                          AchievementControl(_achID, _achValue, _core);
                  });
    }
    /// <summary>
    /// Runs once from Awake: two seconds after start it hides the splash panel, switches to the
    /// main menu, starts the music and the gift check, and two seconds after that starts the
    /// banner.
    /// </summary>
    IEnumerator MainMenuActive()
    {
        yield return new WaitForSeconds(2f);
        GameManager.instance.splashScreenPanel.SetActive(false);
        GameManager.instance.ScreenSwitch(ScreenTypes.MainMenu);
        SoundManager.instance.PlaySong();
        webTextFileChecker.StartGift();
        yield return new WaitForSeconds(2f);
        // The banner is started only after the second wait, so it appears two seconds after the
        // menu.
        ReklamScript.instance.StartBanner();
    }
}
