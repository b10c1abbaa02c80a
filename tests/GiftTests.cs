/*
 * Checks the daily gift week, the ad ids read from game.txt, the free coins, the share and video
 * gifts, and the time service, all against the local web host. The host's Date and Now set the day
 * the game sees, and NextLaunch quits and relaunches under a new date. xUnit makes a fresh
 * instance for each test and disposes it after, so Dispose puts the web host back to running on
 * the real clock for the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class GiftTests : IDisposable
{
    public void Dispose()
    {
        TestGame.WebRunning = true;
        TestGame.Web.Date = null;
        TestGame.Web.Now = null;
    }

    /// <summary>
    /// Returns the first description line that starts with the prefix, or null when no line does.
    /// </summary>
    static string Line(Host host, string start) { return host.Describe().Split('\n').FirstOrDefault(l => l.StartsWith(start)); }

    /// <summary>
    /// Quitting first saves the game's settings. The date is set before the relaunch so that the
    /// new session already sees the given day of March 2024.
    /// </summary>
    static Host NextLaunch(Host host, int day)
    {
        host.Quit();
        TestGame.Web.Date = new DateTime(2024, 3, day);
        return TestGame.Relaunch();
    }

    [Fact]
    public void HandsTheAdIdsOfGameTxtToTheAdLayer()
    {
        TestGame.Boot();
        Assert.Contains("Ads: banner stand-in-banner requested, none served", TestGame.Log());
        Assert.Equal(("stand-in-interstitial", "stand-in-rewarded"), (ReklamScript.instance.interstitialID, ReklamScript.instance.rewardedID));
    }

    [Fact]
    public void GivesFiftyMoreEachDayOfTheWeekNothingTwiceAndFiftyAgainSevenDaysAfterItsFirstDay()
    {
        TestGame.Web.Date = new DateTime(2024, 3, 1);
        Host host = TestGame.Boot();
        // A first launch shows the week with only day 1 offered, worth 50.
        Assert.StartsWith("gifts: day1=50 day2=- day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
        host.Execute("free close");
        Assert.Equal(50, PlayerPrefs.GetInt("Gold"));

        host = NextLaunch(host, 2);
        Assert.StartsWith("gifts: day1=50(taken) day2=100 day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
        host.Execute("free close");
        Assert.Equal(150, PlayerPrefs.GetInt("Gold"));

        // A second launch on the same day opens no gift panel by itself. Opening it shows both
        // days taken, and closing it credits nothing.
        host = NextLaunch(host, 2);
        Assert.Equal("panels: main menu", Line(host, "panels:"));
        host.Execute("free");
        Assert.StartsWith("gifts: day1=50(taken) day2=100(taken) day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
        host.Execute("free close");
        Assert.Equal(150, PlayerPrefs.GetInt("Gold"));

        // Seven days after day 1, the week starts over at day 1.
        host = NextLaunch(host, 8);
        Assert.StartsWith("gifts: day1=50 day2=- day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
        host.Execute("free close");
        Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void TheWeekRunsOnAcrossTheEndOfAMonth()
    {
        TestGame.Web.Date = new DateTime(2024, 2, 28);
        Host host = TestGame.Boot();
        host.Execute("free close");
        host = NextLaunch(host, 1);
        // 2024 is a leap year, so 28 February is day 1, 29 February, which was skipped, stays "-",
        // and 1 March is day 3.
        Assert.StartsWith("gifts: day1=50(taken) day2=- day3=100 day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
    }

    [Fact]
    public void WithTheHostsDownUsesTheDefaultAdIdsAndShowsOnlyTheGiftsTaken()
    {
        TestGame.WebRunning = false;
        // With the hosts down, the gift state comes only from these saved values, two days already
        // taken.
        Host host = TestGame.Boot(new Dictionary<string, object> { ["Day"] = 1, ["LoginDay"] = 2, ["SeventhDayValue"] = 50, ["FirstDayValue"] = 100, ["DailyValue"] = 100, ["Gold"] = 150 });
        Assert.Contains("Ads: banner YOUR_BANNER_AD_UNIT_ID requested, none served", TestGame.Log());
        Assert.Equal(("YOUR_INTERSTITIAL_AD_UNIT_ID", "YOUR_REWARDED_AD_UNIT_ID"), (ReklamScript.instance.interstitialID, ReklamScript.instance.rewardedID));
        Assert.Equal("panels: main menu", Line(host, "panels:"));

        host.Execute("free");
        Assert.Equal("gifts: day1=50(taken) day2=100(taken) day3=- day4=- day5=- day6=- day7=- | ad picture 4x4", Line(host, "gifts:"));
        host.Execute("free close");
        Assert.Equal(150, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void FreeCoinsAddFiftyAndTheShareAndVideoGiftsAreOnOnlyOnADayNotYetUsed()
    {
        TestGame.Web.Date = new DateTime(2024, 3, 1);
        // The day number counts days since the Unix epoch, here 19783 for 1 March 2024. Saving it
        // as both Day and LoginDay marks today's gift as already taken.
        int march1 = (int)(TestGame.Web.Date.Value - DateTime.UnixEpoch).TotalDays;
        Host host = TestGame.Boot(new Dictionary<string, object> { ["Day"] = march1, ["LoginDay"] = march1, ["FirstDayValue"] = 0, ["SeventhDayValue"] = 50, ["DailyValue"] = 50 });
        Assert.Equal("", host.Execute("free"));
        Assert.StartsWith("gifts: day1=50(taken) day2=- day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
        Assert.Equal("", host.Execute("free coins"));
        Assert.Equal(50, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("", host.Execute("fb"));
        Assert.Equal("", host.Execute("video"));
        // Using each gift stores today's day number for it.
        Assert.Equal((march1, march1), (PlayerPrefs.GetInt("FBLoginDay"), PlayerPrefs.GetInt("VideoLoginDay")));

        host.Execute("free close");
        host.Execute("free");
        // On the same day, both gifts refuse with a message.
        Assert.Equal("fb is disabled", host.Execute("fb"));
        Assert.Equal("video is disabled", host.Execute("video"));

        host = NextLaunch(host, 2);
        Assert.Equal("", host.Execute("fb"));
        Assert.Equal("", host.Execute("video"));
    }

    [Fact]
    public async System.Threading.Tasks.Task TheTimeServiceAnswersTheWallClockOfTheZoneAskedSoTheGiftDayTurnsAtItsMidnight()
    {
        // Sends requests through the web host as a proxy, the way the engine's WWW does, so the
        // real service's URL can be used.
        var web = new HttpClient(new HttpClientHandler { Proxy = new WebProxy("http://127.0.0.1:" + TestGame.Web.Port) });
        // 21:30 UTC on 1 March is 00:30 on 2 March in Istanbul, three hours ahead. The expected
        // timestamp is that local wall-clock time counted as if it were UTC.
        TestGame.Web.Now = new DateTime(2024, 3, 1, 21, 30, 0, DateTimeKind.Utc);
        Assert.Equal("{\"status\":\"OK\",\"zoneName\":\"Europe/Istanbul\",\"timestamp\":" + (long)(new DateTime(2024, 3, 2, 0, 30, 0) - DateTime.UnixEpoch).TotalSeconds + "}",
            await web.GetStringAsync("http://api.timezonedb.com/?zone=Europe/Istanbul&format=json"));
        Assert.Equal("{\"status\":\"FAILED\",\"message\":\"Record not found.\"}", await web.GetStringAsync("http://api.timezonedb.com/?zone=Mars/Olympus&format=json"));

        // 23:30 on the 1st in Istanbul, then 00:30 on the 2nd while it is still the 1st in UTC.
        TestGame.Web.Now = new DateTime(2024, 3, 1, 20, 30, 0, DateTimeKind.Utc);
        Host host = TestGame.Boot();
        host.Execute("free close");
        host.Quit();
        TestGame.Web.Now = new DateTime(2024, 3, 1, 21, 30, 0, DateTimeKind.Utc);
        host = TestGame.Relaunch();
        // The game turned to day 2 at Istanbul's midnight, even though UTC was still on the 1st.
        Assert.StartsWith("gifts: day1=50(taken) day2=100 day3=- day4=- day5=- day6=- day7=- |", Line(host, "gifts:"));
    }

    [Fact]
    public void TheFreeButtonLoadsTheAdPictureOfTheFileHost()
    {
        Host host = TestGame.Boot();
        host.Execute("free close");
        host.Execute("free");
        // The size is the one the web host writes into blackhole.png's header.
        Assert.EndsWith("| ad picture 481x854", Line(host, "gifts:"));
    }
}
