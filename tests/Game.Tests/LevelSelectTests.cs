using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A4/A5/B7/B8/C8/E3: the level select panel (PanelSelectLevel) in story and bounty mode, the story intro,
    // the special level, the cooldown skip and the resource download. A returning player's progress is
    // written into the save folder before the run, under the keys PlayerPrefsExtend and ItemManager write.
    public class LevelSelectTests
    {
        const string ToStory = "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\n";
        const string ToBounty = "seconds 3\nclick startBtn\nseconds 2\nclick RewardModel\nseconds 1\n";

        static string Now { get { return DateTimeOffset.Now.Ticks.ToString(); } }

        static string Node(int chapter) { return "click Chapter" + chapter + "/LevelInfo(Clone)\n"; }

        // The bounty nodes sit in randomly chosen slots: tap every slot (an empty one only prints an error line).
        static readonly string AllBountySlots = string.Concat(Enumerable.Range(0, 11).Select(i => "click AwardSlot" + i + "/AwardLevelInfo(Clone)\n"));

        // What the last `> show NAME` command printed (up to the next command).
        static string Shown(string output, string name)
        {
            string s = output.Substring(output.LastIndexOf("> show " + name, StringComparison.Ordinal));
            int end = s.IndexOf("\n> ", StringComparison.Ordinal);
            return end < 0 ? s : s.Substring(0, end + 1);
        }

        // The level's scene came up (GamePanel reports the level id and type); no script failed on the way there.
        static void LevelLoaded(string output, int id, string type)
        {
            int at = output.IndexOf("analytics: game_level " + id + " " + type + " ", StringComparison.Ordinal);
            Assert.True(at >= 0, "level " + id + " was not loaded:\n" + output);
            Assert.DoesNotContain("exception:", output.Substring(0, at));
        }

        [Fact]
        public void StoryNodesLeadToTheInfoPageAndPlayLoadsTheLevel()
        {
            string output = GameRun.Play(ToStory + "show LevelStrip\n" + Node(3) + "seconds 1\nshow NormalLevelMess\nclick playNormalModelGame\nseconds 4\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("play0LV", 2)));

            string strip = Shown(output, "LevelStrip");
            Assert.Equal(32, Regex.Matches(strip, "LevelInfo\\(Clone\\) \\[").Count);
            // Levels above the player's level (2) carry their lock card; the next level has the selection effect.
            Assert.Equal(26, Regex.Matches(strip, "MissionLimitCard\\(Clone\\)").Count);
            Assert.Matches("  Chapter3\\n(    .*\\n)*?    Effect_Select\\(Clone\\)\\n  Chapter4\\n", strip);
            Assert.Contains("  Chapter6\n    MissionLimitCard(Clone) [Image, MissionlimitCard]\n      LimitTxt [Text] \"3\"", strip);

            string page = Shown(output, "NormalLevelMess");
            Assert.Contains("levelID [Text] \"Level 4\"", page);
            Assert.Contains("normalBoomCount [Text] \"0/0\"", page);
            Assert.Contains("goldText [Text] \"160\"", page);
            Assert.Contains("EXPText [Text] \"125\"", page);
            LevelLoaded(output, 3, "基础模式");
        }

        [Fact]
        public void NodesPastTheNextOneDoNothingAndTooLowALevelLinksToBounty()
        {
            string output = GameRun.Play(ToStory + Node(8) + "seconds 1\nshow UIRoot\n" + Node(7) + "seconds 1\nshow PanelSendMessage\n"
                + "click GoAwardBtn\nseconds 1\nshow PanelSelectLevel\nquit\n", SaveFolder(("savePassChapterI", 6)));

            string afterFar = Shown(output, "UIRoot");
            Assert.DoesNotContain("NormalLevelMess", afterFar);
            Assert.DoesNotContain("PanelSendMessage", afterFar);
            string message = Shown(output, "PanelSendMessage");
            Assert.Contains("\"Your level is too low. Level up in bounty mode\"", message);
            Assert.Contains("GoAwardBtn [", message);
            string bounty = Shown(output, "PanelSelectLevel");
            Assert.Contains("awardModelPanel", bounty);
            Assert.Equal(5, Regex.Matches(bounty, "AwardLevelInfo\\(Clone\\) \\[").Count);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void StoryChapterTypesItsTextThenExitLoadsTheLevel()
        {
            string output = GameRun.Play(ToStory + Node(4) + "seconds 1\nclick playNormalModelGame\nseconds 1\nshow PanelStory\nseconds 3\nshow PanelStory\n"
                + "click ExitBtn\nseconds 4\nquit\n", SaveFolder(("savePassChapterI", 3), ("play0LV", 2)));

            string early = output.Substring(output.IndexOf("> show PanelStory"));
            string full = Shown(output, "PanelStory");
            string text = "Survivors sent a distress call. We must get to them.";
            Assert.Matches("StoryTipTxt \\[Text\\] \"Surv[^\"]*\"", early);
            Assert.DoesNotContain(text, early.Substring(0, early.IndexOf("> seconds")));
            Assert.DoesNotContain("ExitBtn", early.Substring(0, early.IndexOf("> seconds")));
            Assert.Contains(text, full);
            Assert.Contains("ExitBtn [", full);
            LevelLoaded(output, 4, "基础模式");
        }

        [Fact]
        public void StoryTextLoadsTheLevelWhenItsStayTimeRunsOut()
        {
            string output = GameRun.Play(ToStory + Node(14) + "seconds 1\nclick playNormalModelGame\nseconds 12\nquit\n", SaveFolder(("savePassChapterI", 13), ("play0LV", 5)));

            LevelLoaded(output, 14, "基础模式");
        }

        [Fact]
        public void AFirstWinReturnsToTheLevelSelectWithItsBoxPopupThatHoldsTheNodesUntilItsExitShows()
        {
            // Chapter 1 (kill 11), guided from the level select as the code does for a player with only chapter 0 passed:
            // the player's auto-fire shoots the waves down within 70 s.
            string output = GameRun.Play(ToStory + "click PanelTutorial/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n"
                + "swipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 70\nclick PanelWin/ExitBtn\nseconds 4\n" + Node(2) + "show UIRoot\nseconds 2\n"
                + "show PanelGetSomething\nquit\n", SaveFolder(("savePassChapterI", 0), ("play0LV", 5)));

            string back = Shown(output, "UIRoot");
            Assert.Contains("PanelSelectLevel [CanvasGroup, PanelSelectLevel]", back);
            Assert.Contains("PanelGetSomething [PanelGetSomething]", back);
            Assert.DoesNotContain("NormalLevelMess", back);
            Assert.DoesNotContain("ExitBtn", back.Substring(0, back.IndexOf("PanelSelectLevel [", StringComparison.Ordinal)));
            Assert.Contains("ExitBtn [Button", Shown(output, "PanelGetSomething"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void CoolingDownLevelShowsTheTimeAndAnAdClearsTheWait()
        {
            string folder = SaveFolder(("savePassChapterI", 4), ("play0LV", 2), ("lastPassNormalLevelTime", Now));
            string output = GameRun.Play(ToStory + "show playLevelTimeText\n" + Node(5) + "seconds 1\nshow PanelSendMessage\nclick AdBtn\nseconds 1\nshow sendmessageText\n"
                + "click OkBtn\nseconds 1\n" + Node(5) + "seconds 1\nshow NormalLevelMess\nquit\n", folder);

            Assert.Matches("playLevelTimeText \\[Text\\] \"0[12]:[0-5][0-9]\"", Shown(output, "playLevelTimeText"));
            string message = Shown(output, "PanelSendMessage");
            Assert.Contains("\"The level is cooling down. Come back later\"", message);
            Assert.Contains("AdBtn [Button, EventTriggerListener]\n    AdFreezeTxt [Text] \"Watch an ad to skip the wait\"", message);
            Assert.Contains("\"The wait has been skipped\"", Shown(output, "sendmessageText"));
            Assert.Contains("levelID [Text] \"Level 6\"", Shown(output, "NormalLevelMess"));
            Assert.DoesNotContain("exception:", output);

            // A VIP skips the wait at once, with no ad, and it is taken off the saved pass time once (level 6 waits 2 minutes).
            string passed = Now;
            string vip = GameRun.Play(ToStory + Node(5) + "seconds 1\nclick AdBtn\nseconds 1\nprefs\nquit\n",
                SaveFolder(("savePassChapterI", 4), ("play0LV", 2), ("lastPassNormalLevelTime", passed), ("Item14Num", 1)));
            Assert.DoesNotContain("ad: -11", vip);
            Assert.Contains("lastPassNormalLevelTime = " + (long.Parse(passed) - 2 * 600000000L) + "\n", vip.Replace("\r", ""));
            Assert.DoesNotContain("exception:", vip);
        }

        [Fact]
        public void BountyNodeShowsItsGoalsAndPlayLoadsTheBountyLevel()
        {
            string output = GameRun.Play(ToBounty + "show AwardStrip\n" + AllBountySlots + "seconds 1\nshow AwardLevelMess\nclick playAwardModelGame\nseconds 4\nquit\n",
                SaveFolder(("savePassChapterI", 12), ("play0LV", 5)));

            Assert.Equal(5, Regex.Matches(Shown(output, "AwardStrip"), "AwardLevelInfo\\(Clone\\) \\[").Count);
            string page = Shown(output, "AwardLevelMess");
            Assert.Contains("awardLevelTask [Text] \"Clear the level\"", page);
            Assert.Matches("awardLevelTask1 \\[Text\\] \"[^\"]+\"", page);
            Assert.Matches("awgoldText \\[Text\\] \"[1-9]\\d*\"", page);
            int id = int.Parse(Regex.Match(output, "analytics: game_level (\\d+) 赏金模式").Groups[1].Value);
            Assert.InRange(id, 32, 36);
            LevelLoaded(output, id, "赏金模式");
        }

        [Fact]
        public void BountyCooldownsAreReadFromTheSaveAndBlockTheirNodes()
        {
            string folder = SaveFolder(("savePassChapterI", 12), ("saveAwardLevelGoalCD0", Now), ("saveAwardLevelGoalCD1", Now), ("saveAwardLevelGoalCD2", Now),
                ("saveAwardLevelGoalCD3", Now), ("saveAwardLevelGoalCD4", Now));
            string output = GameRun.Play(ToBounty + "show AwardStrip\n" + AllBountySlots + "seconds 1\nshow UIRoot\nquit\n", folder);

            Assert.Equal(5, Regex.Matches(Shown(output, "AwardStrip"), "AwardLevelInfo\\(Clone\\) [^\\n]*\\n +levelId \\[Text\\] \"0[0-2]:[0-5]\\d\"").Count);
            string shown = Shown(output, "UIRoot");
            Assert.Contains("\"The level is cooling down\"", shown);
            Assert.DoesNotContain("awardLevelMessPage", shown);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ABountyWinRerollsASlotWhoseCooldownIsSavedAndShownAgainAfterARestart()
        {
            // A top-level player (480 HP) outlives the zombies' blows while shooting them down.
            string folder = SaveFolder(("savePassChapterI", 12), ("play0LV", 15));
            string output = GameRun.Play(ToBounty + AllBountySlots + "seconds 1\nclick playAwardModelGame\nseconds 5\n"
                + "swipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 120\nclick PanelWin/ExitBtn\nseconds 5\nshow AwardStrip\nprefs\nquit\n", folder);
            string again = GameRun.Play(ToBounty + "show AwardStrip\nquit\n", folder);

            string cooling = "AwardLevelInfo\\(Clone\\) [^\\n]*\\n +levelId \\[Text\\] \"0[0-2]:[0-5]\\d\"";
            string strip = Shown(output, "AwardStrip");
            Assert.Equal(5, Regex.Matches(strip, "AwardLevelInfo\\(Clone\\) \\[").Count);
            Assert.Single(Regex.Matches(strip, cooling));
            Assert.Equal(4, Regex.Matches(strip, "Effect_Select\\(Clone\\)").Count);
            Assert.Matches("saveAwardLevelGoalCD0 = [1-9]\\d+\\n", output);
            Assert.Single(Regex.Matches(Shown(again, "AwardStrip"), cooling));
            Assert.DoesNotContain("exception:", output + again);
        }

        // InitData's switch for the special levels (on as shipped, a field of the scene UI's InitData) turned off after
        // boot: the button shows the SpecialAd popup instead, and its Close hides it and lets the other buttons work again.
        [Fact]
        public void WithTheSpecialLevelsClosedTheButtonShowsTheAdPopupThatCloses() { Isolated(typeof(LevelSelectTests), nameof(SpecialClosed)); }

        static void SpecialClosed()
        {
            var output = Boot(SaveFolder(("savePassChapterI", 2)));
            Execute(ToStory);
            InitData.self.isOpenSpecial = false;
            Execute("click specialLevelBtn\nseconds 1\nshow Spcontent\nclick Spcontent/Close\nseconds 1\nshow PanelSelectLevel");

            string text = output.ToString();
            Assert.Contains("Spcontent [SpecialAd]", Between(text, "show Spcontent", "click Spcontent/Close"));
            string after = After(text, "show PanelSelectLevel");
            Assert.DoesNotContain("Spcontent", after);
            Assert.DoesNotContain("NormalLevelMess", after);
            Assert.True(DataManager.Instance.isClickBtn);
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void SpecialLevelButtonOpensTheSavedSpecialLevelsPageAndPlayLoadsIt()
        {
            // The save names the special level by its index in specialLevelItems: 3 is the nun level (40).
            string output = GameRun.Play(ToStory + "click specialLevelBtn\nseconds 1\nshow NormalLevelMess\nclick playNormalModelGame\nseconds 5\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("SpecailLevelIDversion:7", 3)));

            string page = Shown(output, "NormalLevelMess");
            Assert.Contains("goldText [Text] \"1000\"", page);
            Assert.Contains("EXPText [Text] \"300\"", page);
            // Only story levels show a level number.
            Assert.DoesNotContain("levelID", page);
            LevelLoaded(output, 40, "修女关卡");
        }

        [Fact]
        public void WinningTheBossLevelPaysItsRewardAndSavesTheNextSpecialLevel()
        {
            // No saved index: the boss level (37). With the Gatling gun on auto fire, walked back into the arena and
            // turned round to face it, the player kills the boss (2000 HP) as it comes (in well under the 90 s given).
            string output = GameRun.Play(ToStory + "click specialLevelBtn\nseconds 1\nclick playNormalModelGame\nseconds 6\n"
                + "swipe 300 300 0 -200 50\nswipe 900 300 2400 0 60\nseconds 90\nshow PanelWin\nprefs\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("play0LV", 5), ("play0Gun0", 27)));

            LevelLoaded(output, 37, "Boss关卡");
            string win = Shown(output, "PanelWin");
            Assert.Contains("levelGoldText [Text] \"1000\"", win);
            Assert.Contains("ExpText [Text] \"300\"", win);
            // The level's 1000 gold, plus any the zombies dropped.
            Assert.Matches("\nItem0Num = 1\\d{3}\n", output);
            Assert.Contains("\nSpecailLevelIDversion:7 = 1\n", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void LevelThatNeedsTheDownloadLoadsTheBundlesAndSavesTheVersion()
        {
            string folder = SaveFolder(("savePassChapterI", 19), ("play0LV", 7));
            string output = GameRun.Play(ToStory + Node(20) + "seconds 1\nshow UIRoot\nprefs\n" + Node(20) + "seconds 1\nshow NormalLevelMess\nquit\n", folder);

            Assert.DoesNotContain("NormalLevelMess", Shown(output, "UIRoot"));
            Assert.Contains("\nVersion = 1\n", output);
            Assert.Contains("levelID [Text] \"Level 21\"", Shown(output, "NormalLevelMess"));
            Assert.DoesNotContain("exception:", output);

            // The saved version counts after a restart: the bundles load at the start and the level opens at once.
            string again = GameRun.Play(ToStory + Node(20) + "seconds 1\nshow NormalLevelMess\nquit\n", folder);
            Assert.Contains("levelID [Text] \"Level 21\"", Shown(again, "NormalLevelMess"));
            Assert.DoesNotContain("exception:", again);
        }

        [Fact]
        public void DoubleCardIconsShowOnlyForCardsHeld()
        {
            string output = GameRun.Play(ToStory + "show PanelSelectLevel\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("Item7Num", 2), ("lastUseDoubleExpCardTime", Now)));

            string panel = Shown(output, "PanelSelectLevel");
            Assert.Contains("ExpCard [Image, DoubleExp]", panel);
            Assert.DoesNotContain("GoldCard", panel);
            Assert.DoesNotContain("exception:", output);
        }
    }
}
