/*
 * Checks the shared helper rules directly. These cover gold formatting and short forms, the
 * level/XP table, server-time conversion and local day rollover, config switches read from
 * PlayerPrefs, the read-mail key file, input validators, and the screen stack with its back-scene
 * mapping. Most tests call static helpers. The config and kept-answer tests run the scene's
 * PoolAPI and treat the NetworkAPI object's disappearance as the sign that a request has finished.
 * The last test points the API at a closed local port to reach the retry-and-give-up path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using socketplugin;
using UnityEngine;
using Xunit;
using S = NavgatorScreen.Scence;

// The rules the jobs rest on: the project's own helper classes.
public class RulesTests : GameTest
{
    /// <summary>
    /// Turns a local DateTime into Unix milliseconds, the form the server-time helpers take; a
    /// Local kind uses the machine's offset.
    /// </summary>
    static long Ms(DateTime local) => new DateTimeOffset(local).ToUnixTimeMilliseconds();

    [Fact]
    public void GoldTextsReadBackAndShorten()
    {
        Assert.Equal("999", CommonFunction.FormatGold(999));
        Assert.Equal("1.000", CommonFunction.FormatGold(1000));
        Assert.Equal("1.234.567", CommonFunction.FormatGold(1234567));
        foreach (long v in new long[] { 0, 7, 1000, 120000, 1234567890, -4500, long.MaxValue })
            Assert.Equal(v, long.Parse(CommonFunction.FormatGold(v).Replace(".", string.Empty)));

        // just under a unit never reads as a thousand of the smaller one (999999)
        var shorts = new Dictionary<long, string> { [999] = "999", [1000] = "1K", [1500] = "1.5K", [-1500] = "-1.5K",
            [2000000] = "2M", [1234567] = "1.23M", [3000000000] = "3B", [999999] = "999.99K" };
        // Short forms cut digits off instead of rounding: 1234567 is 1.234567M and shows as 1.23M,
        // and 999999 is 999.999K and shows as 999.99K.
        foreach (var (v, text) in shorts)
            Assert.Equal(text, CommonFunction.ToShortString(v));
    }

    [Fact]
    public void LevelsFollowOneXpTable()
    {
        // level L -> L+1 takes 100 * L xp: levels start at 0, 100, 300, 600
        long[] starts = { 0, 100, 300, 600 };
        for (int i = 0; i < starts.Length; i++)
        {
            // Levels count from 1: xp 0 is level 1 and xp 100 is level 2, each at 0 progress.
            Assert.Equal(i + 1, CommonFunction.GetLevel(starts[i]));
            Assert.Equal(0f, CommonFunction.GetCurPerXP(starts[i]));
            // One xp below a start still counts as the level before.
            if (i > 0) Assert.Equal(i, CommonFunction.GetLevel(starts[i] - 1));
        }
        // Level 2 spans 100 to 300 xp, so 200 xp gives (200 - 100) / 200 = 0.5.
        Assert.Equal(0.5f, CommonFunction.GetCurPerXP(200), 3);
        // A sweep in steps of 137 up to 100000 keeps the progress fraction within [0, 1).
        for (long xp = 0; xp < 100000; xp += 137)
        {
            float p = CommonFunction.GetCurPerXP(xp);
            Assert.True(p >= 0 && p < 1, xp + " -> " + p);
        }
    }

    [Fact]
    public void ServerTimesAndNewDays()
    {
        DateTime t = CommonFunction.ConvertTimeServer(1700000000000);
        Assert.Equal(DateTimeKind.Local, t.Kind);
        // 1700000000000 ms is 2023-11-14 22:13:20 UTC, returned as a Local-kind DateTime.
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), t.ToUniversalTime());

        long lateEvening = Ms(new DateTime(2024, 5, 1, 23, 59, 0, DateTimeKind.Local));
        long earlyMorning = Ms(new DateTime(2024, 5, 1, 0, 1, 0, DateTimeKind.Local));
        long nextMorning = Ms(new DateTime(2024, 5, 2, 0, 1, 0, DateTimeKind.Local));
        // Days are counted by local calendar date: 23:59 to 00:01 the next day is a new day though
        // only two minutes pass. A later-first pair or a same-date pair is not.
        Assert.True(CommonFunction.CheckOverDay(lateEvening, nextMorning));
        Assert.False(CommonFunction.CheckOverDay(earlyMorning, lateEvening));
        Assert.False(CommonFunction.CheckOverDay(nextMorning, lateEvening));
    }

    [Fact]
    public void ConfigSwitchesComeFromTheStoredConfig()
    {
        // Before the stored config is loaded, the switch reads false.
        Assert.False(CommonFunction.CheckConfigExChangeMailBoxAds(1));
        Find<PoolAPI>().LoadDataToPrefs();
        Until(() => Find<NetworkAPI>() == null, "stored config");
        Assert.True(CommonFunction.CheckConfigExChangeMailBoxAds(1));
        Assert.True(CommonFunction.CheckConfigExChangeMailBoxAds((int)MailBox.ADS));
        Assert.False(CommonFunction.CheckConfigExChangeMailBoxAds(7));
        // ConfigData is a JSON array of type/active pairs; each type's switch follows its active
        // flag, and a type not listed reads false.
        PlayerPrefs.SetString("ConfigData", "[{\"type\":1,\"active\":0},{\"type\":2,\"active\":1}]");
        Assert.False(CommonFunction.CheckConfigExChangeMailBoxAds(1));
        Assert.True(CommonFunction.CheckConfigExChangeMailBoxAds(2));
    }

    [Fact]
    public void ReadMailKeysAreKeptInOneFile()
    {
        string file = GlobalVariable.Instance.cacheMailFileName;
        Assert.False(CommonFunction.checkKey("1700/5/1"));
        CommonFunction.saveKeyToFile("1700/5/1", file, 1);
        // Saving the same key twice still leaves one line in the file.
        CommonFunction.saveKeyToFile("1700/5/1", file, 1);
        Assert.True(CommonFunction.checkKey("1700/5/1"));
        Assert.False(CommonFunction.checkKey("1700/6/1"));
        // Lookup is by the exact key, so a prefix of a stored key is not found.
        Assert.False(CommonFunction.checkKey("1700/5"));
        Assert.Single(File.ReadAllLines(Path.Combine(Application.persistentDataPath, file)));
    }

    [Fact]
    public void ValidatorsAcceptAndRefuseAtTheirEdges()
    {
        // Card numbers take 6 to 20 digits and nothing else.
        Assert.True(ValidInput.ValidCard("123456") && ValidInput.ValidCard(new string('9', 20)));
        Assert.False(ValidInput.ValidCard("12345") || ValidInput.ValidCard(new string('9', 21)) || ValidInput.ValidCard("12345a"));
        Assert.True(ValidInput.ValidDigit("0"));
        // A digit string must be non-empty, with no sign or spaces.
        Assert.False(ValidInput.ValidDigit("") || ValidInput.ValidDigit("-1") || ValidInput.ValidDigit("1 2"));
        // Surrounding spaces are allowed in an email.
        Assert.True(ValidInput.ValidEmail("a@b.co") && ValidInput.ValidEmail(" a@b.co "));
        Assert.False(ValidInput.ValidEmail("a@b") || ValidInput.ValidEmail("@b.co") || ValidInput.ValidEmail("a b@c.d") || ValidInput.ValidEmail("a@@b.co"));
        Assert.True(ValidInput.ValidPhone("0901234567") && ValidInput.ValidPhone("+84901234567") && ValidInput.ValidPhone("090123456"));
        // 9- and 10-digit numbers and a +84 form pass; 8 or 13 digits, or a letter, fail.
        Assert.False(ValidInput.ValidPhone("09012345") || ValidInput.ValidPhone("0901234567890") || ValidInput.ValidPhone("09012a4567"));

        int lang = GlobalVariable.Instance.indexLanguage;
        string name = DefineLanguage.NotifyUserNameLength[lang], pass = DefineLanguage.NotifyPasswordLength[lang];
        // The result is an empty string when the name is valid, else the localized notice. Valid
        // names are 4 to 20 letters, digits or underscores; "user_01_" plus 12 x is exactly 20.
        Assert.Equal(string.Empty, ValidInput.ValidLengthUserName("abcd"));
        Assert.Equal(string.Empty, ValidInput.ValidLengthUserName("user_01_" + new string('x', 12)));
        foreach (string bad in new[] { "abc", new string('x', 21), "ab c1", "ab-cd" })
            Assert.Equal(name, ValidInput.ValidLengthUserName(bad));
        // The loop runs from 5 to 31 so both edges of the 6 to 30 password length are hit.
        for (int n = 5; n <= 31; n++)
            Assert.Equal(n < 6 || n > 30 ? pass : string.Empty, ValidInput.ValidPassword(new string('p', n)));
    }

    [Fact]
    public void ScreenStackAndBackTargets()
    {
        // An empty stack gives -1 to both peek and back; BackScreen pops and returns the top id.
        Assert.Equal(-1, NavgatorScreen.PeekScreen());
        Assert.Equal(-1, NavgatorScreen.BackScreen());
        NavgatorScreen.AddScreen(17);
        NavgatorScreen.AddScreen(10);
        Assert.Equal(10, NavgatorScreen.PeekScreen());
        Assert.Equal(10, NavgatorScreen.BackScreen());
        Assert.Equal(17, NavgatorScreen.BackScreen());
        Assert.Equal(-1, NavgatorScreen.PeekScreen());

        Assert.True(NavgatorScreen.CheckContain(NavgatorScreen.groupScreenLogin, 22));
        Assert.False(NavgatorScreen.CheckContain(NavgatorScreen.groupScreenLogin, 17));
        Assert.True(NavgatorScreen.CheckContain(NavgatorScreen.groupScreenMenu, 4));
        Assert.False(NavgatorScreen.CheckContain(NavgatorScreen.groupScreenMenu, 5));

        var back = new Dictionary<int, S> { [19] = S.Login, [22] = S.Login, [17] = S.Menu, [29] = S.Menu, [1] = S.Menu,
            [2] = S.Menu, [3] = S.Menu, [4] = S.Menu, [10] = S.Shop, [11] = S.Shop, [28] = S.SelectRoom };
        foreach (var (id, scene) in back)
            Assert.True(scene == NavgatorScreen.CheckIdAndSwitchScene(id), id + " -> " + NavgatorScreen.CheckIdAndSwitchScene(id));
    }

    [Fact]
    public void KeptAnswersComeFirstThenRefreshOnlyWhenChanged()
    {
        PoolAPI pool = Find<PoolAPI>();
        var first = new List<ArrayList>();
        var again = new List<ArrayList>();
        // ExecuteGold hands any kept copy to the first callback at once, then fetches. When the
        // answer differs from the kept copy, it stores the answer and hands it to the second
        // callback. With nothing kept, the API answer goes to the first callback and is stored
        // under GoldData.
        pool.ExecuteGold(first.Add, again.Add);
        Assert.Empty(first); // nothing kept: the API answers
        Until(() => first.Count == 1, "api answer");
        string kept = PlayerPrefs.GetString("GoldData");
        int rows = first[0].Count;
        Assert.Equal(rows, CommonFunction.ConvertStrJSONToArrayList(kept).Count);

        pool.ExecuteGold(first.Add, again.Add); // the same answer: the copy only
        Assert.Equal(2, first.Count);
        Until(() => Find<NetworkAPI>() == null, "api answer");
        Assert.Equal(2, first.Count);
        Assert.Empty(again);

        PlayerPrefs.SetString("GoldData", "[{\"gold\":1}]"); // the kept copy is out of date
        pool.ExecuteGold(first.Add, again.Add);
        // The stale one-row copy is delivered first, then the differing API answer goes through
        // the refresh callback and overwrites the stored copy.
        Assert.Single(first[2]);
        Until(() => again.Count == 1, "refresh");
        Assert.Equal(rows, again[0].Count);
        Assert.Equal(3, first.Count);
        Assert.Equal(kept, PlayerPrefs.GetString("GoldData"));
    }

    [Fact]
    public void ApiFailingThreeTimesDisconnects()
    {
        // Port 1 on loopback makes every request fail; ireceiveudp is set to 3 so its reset to 0
        // on giving up can be seen.
        GameConfig.pathAPI = "http://127.0.0.1:1/";
        ShareNetWork.session.ireceiveudp = 3;
        NetworkAPI api = new GameObject("NetworkAPI").AddComponent<NetworkAPI>();
        var failedAt = new List<float>();
        // Any successful answer fails the test.
        api.callBackString = text => Assert.Fail("answered " + text);
        api.onErrorLoadData += () => failedAt.Add(Time.time);
        api.StartInitAPI(GameConfig.pathAPI + "apibidabai/GetConfig");
        // Each wait step advances one frame of four seconds before checking for the failure
        // callback.
        Until(() => { Frame(1, 4f); return failedAt.Count > 0; }, "three failures");
        // One more four-second frame confirms that no second failure fires.
        Frame(1, 4f);
        Assert.Single(failedAt);
        Assert.True(failedAt[0] >= 8, "gave up after " + failedAt[0] + " s"); // two 4-s waits between three tries
        Assert.Equal(0, ShareNetWork.session.ireceiveudp);
        // A destroyed Unity object compares equal to null, so the API component is gone.
        Assert.True(api == null && Find<NetworkAPI>() == null);
    }
}
