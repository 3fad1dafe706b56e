using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A8/A9/A10/C9: the end of a level. Chapter 1 is won by shooting its waves down (kill 11); level 10 has a 300 s
    // time limit: a player who does not finish it in time loses (PanelRelive), and the pause panel stops that clock.
    // A returning player's progress is written into the save folder before the run, under the keys PlayerPrefsExtend
    // and ItemManager write.
    public class LevelEndTests
    {
        // Levels 0..10 passed, player level 4 (level 10 asks for 4): level 10 replayed from the level select.
        const string ToLevel10 = "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\n"
            + "click Chapter10/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n";
        // Past the 300 s limit and the half-second fade to the next panel.
        const string TimeRunsOut = "seconds 302\n";

        static string Saved(params (string key, object value)[] prefs)
        {
            return SaveFolder(new (string, object)[] { ("savePassChapterI", 10), ("play0LV", 4) }.Concat(prefs).ToArray());
        }

        // What the last `> show NAME` command before `before` printed (up to the next command).
        static string Shown(string output, string name, string before = null)
        {
            if (before != null) output = output.Substring(0, output.IndexOf(before, StringComparison.Ordinal));
            string from = output.Substring(output.LastIndexOf("> show " + name, StringComparison.Ordinal));
            int next = from.IndexOf("\n> ", StringComparison.Ordinal);
            return next < 0 ? from : from.Substring(0, next);
        }

        static string Prefs(string output, string before = null)
        {
            if (before != null) output = output.Substring(0, output.IndexOf(before, StringComparison.Ordinal));
            string from = output.Substring(output.LastIndexOf("> prefs", StringComparison.Ordinal));
            int next = from.IndexOf("\n> ", StringComparison.Ordinal);
            return (next < 0 ? from : from.Substring(0, next)).Replace("\r", "") + "\n";
        }

        // Chapter 1 (kill 11): walked back into the area behind the start and turned round, the player's auto-fire shoots
        // the waves as they come, and the goal is done within 70 s.
        const string ShootTheWaves = "swipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 70\n";
        const string ToChapter1 = "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\n"
            + "click Chapter1/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n";

        static string Now { get { return DateTimeOffset.Now.Ticks.ToString(); } }

        [Fact]
        public void AFirstPassSavesTheProgressAndGivesTheRewardsAndTheBoxDrop()
        {
            // A player past the tutorial level (chapter 0): the level select's guide holds the node of chapter 1.
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick PanelTutorial/LevelInfo(Clone)\n"
                + "seconds 1\nclick playNormalModelGame\nseconds 5\n" + ShootTheWaves + "show UIRoot\nprefs\nclick PanelWin/ExitBtn\nseconds 5\nshow UIRoot\nquit\n",
                SaveFolder(("savePassChapterI", 0), ("play0LV", 5)));

            // Chapter 1's row: 120 gold, 95 exp, no diamonds; the gold the dead dropped comes on top.
            string win = Shown(output, "UIRoot", "> click PanelWin/ExitBtn");
            Assert.Contains("levelGoldText [Text] \"120\"", win);
            Assert.Contains("ExpText [Text] \"95\"", win);
            Assert.DoesNotContain("diamondAward", win);
            int dropped = int.Parse(Regex.Match(win, "DropGoldText \\[Text\\] \"120\\+(\\d+)\"").Groups[1].Value);
            string prefs = Prefs(output);
            Assert.Contains("savePassChapterI = 1\n", prefs);
            Assert.Matches("lastPassNormalLevelTime = [1-9][0-9]+\n", prefs);
            Assert.Contains("Item0Num = " + (120 + dropped) + "\n", prefs);
            Assert.Contains("playCurEp = 95\n", prefs);
            // The row's drop (2 grenades) and its green box.
            Assert.Contains("Item3Num = 2\n", prefs);
            Assert.Contains("Item11Num = 1\n", prefs);
            // Back at the level select, which shows what the box drop gave.
            string ui = Shown(output, "UIRoot");
            Assert.Contains("PanelSelectLevel [CanvasGroup, PanelSelectLevel]", ui);
            Assert.Contains("PanelGetSomething [PanelGetSomething]", ui);
            Assert.DoesNotContain("PanelWin", ui);
            Assert.DoesNotContain("Jack(Clone)", ui);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AReplayWithDoubleCardsPaysDoubleLevelsUpAndSavesNoProgress()
        {
            string output = GameRun.Play(ToChapter1 + ShootTheWaves + "show UIRoot\nclick PanelLV/ExitBtn\nprefs\nclick PanelWin/ExitBtn\nseconds 5\nshow UIRoot\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("play0LV", 5), ("playCurEp", 400), ("Item6Num", 1), ("lastUseDoubleGoldCardTime", Now),
                    ("Item7Num", 1), ("lastUseDoubleExpCardTime", Now)));

            string win = Shown(output, "UIRoot", "> click PanelLV/ExitBtn");
            Assert.Contains("levelGoldText [Text] \"240\"", win);
            Assert.Contains("ExpText [Text] \"190\"", win);
            // 400 + 190 passes level 5's 500: the level-up panel.
            Assert.Contains("PanelLV [CanvasGroup, PanelLV]", win);
            Assert.DoesNotContain("PanelFiveStar", win);
            string prefs = Prefs(output);
            Assert.Contains("play0LV = 6\n", prefs);
            Assert.Contains("playCurEp = 90\n", prefs);
            Assert.Contains("savePassChapterI = 2\n", prefs);
            Assert.Contains("lastPassNormalLevelTime = 0\n", prefs);
            Assert.DoesNotContain("Item11Num = 1", prefs);
            // A replay's exit pops one panel more off the stack than a first pass: back past the level select to the hub.
            string ui = Shown(output, "UIRoot");
            Assert.Contains("PanelRoleSelect [PanelRoleSelect]", ui);
            Assert.DoesNotContain("PanelWin", ui);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AWinAtFiveChaptersPassedAsksForARating()
        {
            string output = GameRun.Play(ToChapter1 + ShootTheWaves + "show PanelFiveStar\nclick PanelWin/ExitBtn\nclick FiveStarOkBtn\nclick AdviceBtn\n"
                + "click Close\nshow UIRoot\nclick PanelWin/ExitBtn\nseconds 5\nshow UIRoot\nquit\n", SaveFolder(("savePassChapterI", 5), ("play0LV", 5)));

            Assert.Contains("PanelFiveStar [PanelFiveStar]", Shown(output, "PanelFiveStar"));
            // While it is open the win panel's exit does nothing.
            string afterExit = output.Substring(output.IndexOf("> click PanelWin/ExitBtn", StringComparison.Ordinal));
            Assert.StartsWith("> click PanelWin/ExitBtn\n> click FiveStarOkBtn\nstore page: game\n> click AdviceBtn\ncomplaint dialog\n",
                afterExit.Replace("\r", ""));
            string closed = Shown(output, "UIRoot", "> click PanelWin/ExitBtn\n> seconds 5");
            Assert.DoesNotContain("PanelFiveStar", closed);
            Assert.Contains("PanelWin [PanelWin]", closed);
            Assert.DoesNotContain("PanelWin", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ABountyWinPaysFromTheBountyTableAndAddsStars()
        {
            // The bounty nodes sit in randomly chosen slots: tap every slot, the last one present opens its page.
            // A top-level player (480 HP) outlives the zombies' blows while shooting them down.
            string slots = string.Concat(Enumerable.Range(0, 11).Select(i => "click AwardSlot" + i + "/AwardLevelInfo(Clone)\n"));
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick RewardModel\nseconds 1\n" + slots
                + "seconds 1\nclick playAwardModelGame\nseconds 5\nswipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 120\n"
                + "show UIRoot\nprefs\nclick PanelWin/ExitBtn\nseconds 5\nshow UIRoot\nquit\n", SaveFolder(("savePassChapterI", 12), ("play0LV", 15)));

            // The bounty table's first stage of the 1-star tier: 250 gold, 2 diamonds, 90 exp; the two goals' page.
            string win = Shown(output, "UIRoot", "> click PanelWin/ExitBtn");
            Assert.Contains("levelGoldText [Text] \"250\"", win);
            Assert.Contains("diamondText [Text] \"2\"", win);
            Assert.Contains("ExpText [Text] \"90\"", win);
            Assert.Contains("awardTask1 [Text] \"Clear the level\"", win);
            Assert.DoesNotContain("commenLevelPanel", win);
            string prefs = Prefs(output);
            Assert.Matches("saveAwardLevelStarCount = [123]\n", prefs);
            Assert.Contains("AwardLevelFinishInfo = 1,2\n", prefs);
            Assert.Contains("Item1Num = 2\n", prefs);
            Assert.Contains("savePassChapterI = 12\n", prefs);
            string ui = Shown(output, "UIRoot");
            Assert.Contains("awardModelPanel", ui);
            Assert.DoesNotContain("PanelWin", ui);
            Assert.DoesNotContain("exception:", output);
        }

        // The gun-clip pool refreshes every 10 minutes of real time (GameManager.CheckOnlineGunCd sets RefreshGunClipFlag);
        // when that has happened during a bounty level, its exit opens the refreshed pool over the bounty page.
        [Fact]
        public void ABountyExitAfterAGunClipRefreshOpensTheGunClipPanel() { Isolated(typeof(LevelEndTests), nameof(BountyExitAfterRefresh)); }

        static void BountyExitAfterRefresh()
        {
            var output = Boot(SaveFolder(("savePassChapterI", 12), ("play0LV", 15)));
            string slots = string.Concat(Enumerable.Range(0, 11).Select(i => "click AwardSlot" + i + "/AwardLevelInfo(Clone)\n"));
            Execute("seconds 3\nclick startBtn\nseconds 2\nclick RewardModel\nseconds 1\n" + slots + "seconds 1\nclick playAwardModelGame\n"
                + "seconds 5\nswipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 120");
            GameManager.instance.RefreshGunClipFlag = true;
            Execute("click PanelWin/ExitBtn\nseconds 5\nshow UIRoot");

            string ui = output.ToString().Substring(output.ToString().LastIndexOf("\nUIRoot\n", StringComparison.Ordinal));
            Assert.Contains("PanelOnlineGunClip [PanelOnlineGunClip]", ui);
            Assert.Contains("awardModelPanel", ui);
            Assert.DoesNotContain("PanelWin", ui);
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void PauseButtonStopsTheClockAndSavesTheShootMode()
        {
            string output = GameRun.Play(ToLevel10 + "click PauseBtn\nshow pausePanel\nclick Manual\nprefs\n" + TimeRunsOut
                + "show UIRoot\nclick ContinueGame\nshow UIObj\n" + TimeRunsOut + "show UIRoot\nquit\n", Saved());

            string panel = Shown(output, "pausePanel");
            Assert.Contains("ChoiceAutoImg [Image]", panel);
            Assert.Contains("ShootMode = 0\n", Prefs(output));
            // Paused for longer than the limit: still playing.
            Assert.DoesNotContain("PanelRelive", Shown(output, "UIRoot", "> click ContinueGame"));
            string ui = Shown(output, "UIObj");
            Assert.DoesNotContain("pausePanel", ui);
            Assert.Contains("LeftShootBtn [Button, EventTrigger]", ui);
            // Once running again the limit is reached.
            Assert.Contains("PanelRelive [PanelRelive]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void EscapeAndLosingFocusPauseToo()
        {
            string output = GameRun.Play(ToLevel10 + "key Escape\nshow GamePanel\nclick ContinueGame\nshow GamePanel\n"
                + "focus off\nfocus on\nshow GamePanel\nquit\n", Saved());

            Assert.Contains("pausePanel [PanelPause]", Shown(output, "GamePanel", "> click ContinueGame"));
            Assert.DoesNotContain("pausePanel", Shown(output, "GamePanel", "> focus off"));
            Assert.Contains("pausePanel [PanelPause]", Shown(output, "GamePanel"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void RestartReloadsTheSameLevelWithAFreshClock()
        {
            string output = GameRun.Play(ToLevel10 + "seconds 200\nclick PauseBtn\nclick ReStartGame\nseconds 5\nseconds 200\nshow UIRoot\nquit\n", Saved());

            Assert.Equal(2, Regex.Matches(output, "analytics: game_level 10 基础模式 ").Count);
            string ui = Shown(output, "UIRoot");
            Assert.Contains("GamePanel [GamePanel]\n    UIObj", ui.Replace("\r", ""));
            Assert.DoesNotContain("PanelRelive", ui);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void QuitFromThePauseReturnsToTheLevelSelectAndTheVolumeStays()
        {
            // The pause slider sets the game's volume; the settings panel saves it when it closes.
            string output = GameRun.Play(ToLevel10 + "click PauseBtn\nslide bgVoiceSlider 0.4\nclick OnClickExitSure\nseconds 5\nshow UIRoot\n"
                + "click PanelTop/ExitBtn\nseconds 1\nclick PanelTop/ExitBtn\nseconds 1\nclick Options\nclick PanelSet/ExitBtn\nprefs\nquit\n", Saved());

            string ui = Shown(output, "UIRoot");
            Assert.Contains("PanelSelectLevel [CanvasGroup, PanelSelectLevel]", ui);
            Assert.DoesNotContain("GamePanel", ui);
            Assert.DoesNotContain("Jack(Clone)", ui);
            Assert.Contains("voiceCurSlider = 0.4\n", Prefs(output));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AReviveCardBringsThePlayerBackWithAFreshClock()
        {
            string output = GameRun.Play(ToLevel10 + TimeRunsOut + "show PanelRelive\nclick ReliveOkBtn\nseconds 1\nshow UIRoot\nprefs\n"
                + TimeRunsOut + "show PanelRelive\nquit\n", Saved(("Item5Num", 1)));

            string relive = Shown(output, "PanelRelive", "> click ReliveOkBtn");
            Assert.Contains("ReliveCardTxt [Text] \"1\"", relive);
            Assert.DoesNotContain("Shopcontent", relive);
            string ui = Shown(output, "UIRoot");
            Assert.DoesNotContain("PanelRelive", ui);
            Assert.Contains("GamePanel [GamePanel]\n    UIObj", ui.Replace("\r", ""));
            Assert.Contains("Item5Num = 0\n", Prefs(output));
            // The level's clock started again; when it runs out there is no card left, so the shop shows.
            relive = Shown(output, "PanelRelive");
            Assert.Contains("Shopcontent", relive);
            Assert.DoesNotContain("Relivecontent", relive);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void KilledByTheZombiesTheCardRevivesThePlayerAtFullHealth()
        {
            // Manual fire and no shooting: in the area behind the start the waves hit the player until it dies.
            string output = GameRun.Play(ToChapter1 + "swipe 300 300 0 -200 50\nseconds 240\nshow UIRoot\nclick ReliveOkBtn\nseconds 10\nshow UIRoot\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("play0LV", 1), ("ShootMode", 0), ("Item5Num", 1)));

            string dead = Shown(output, "UIRoot", "> click ReliveOkBtn");
            Assert.Contains("PanelRelive [PanelRelive]", dead);
            Assert.DoesNotContain("UIObj", dead);
            // Still standing among the zombies 10 s later, 5 s past the revive's invincibility: the health was refilled.
            string ui = Shown(output, "UIRoot");
            Assert.DoesNotContain("PanelRelive", ui);
            Assert.Contains("GamePanel [GamePanel]\n    UIObj", ui.Replace("\r", ""));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void WithoutACardTheShopSellsOneForDiamonds()
        {
            string rich = GameRun.Play(ToLevel10 + TimeRunsOut + "show PanelRelive\nclick ShopOkBtn\nseconds 1\nshow PanelRelive\nprefs\nquit\n",
                Saved(("Item1Num", 30)));
            string poor = GameRun.Play(ToLevel10 + TimeRunsOut + "click ShopOkBtn\nseconds 1\nshow UIRoot\nquit\n", Saved(("Item1Num", 10)));

            Assert.Contains("price [Text] \"20\"", Shown(rich, "PanelRelive", "> click ShopOkBtn"));
            // Bought for 20 diamonds: the card view with one card.
            string relive = Shown(rich, "PanelRelive");
            Assert.Contains("ReliveCardTxt [Text] \"1\"", relive);
            Assert.DoesNotContain("Shopcontent", relive);
            Assert.Contains("Item1Num = 10\n", Prefs(rich));
            Assert.Contains("Item5Num = 1\n", Prefs(rich));
            // Not enough diamonds: the money-lack panel, still no card.
            string ui = Shown(poor, "UIRoot");
            Assert.Contains("PanelMoneyLack [PanelMoneyLack]", ui);
            Assert.Contains("Shopcontent", ui);
            Assert.DoesNotContain("exception:", rich + poor);
        }

        [Fact]
        public void GivingUpShowsPanelLostThenTheLevelSelect()
        {
            string output = GameRun.Play(ToLevel10 + TimeRunsOut + "click ShopExitBtn\nseconds 1\nshow UIRoot\nclick ExitBtn\nseconds 5\nshow UIRoot\nprefs\nquit\n", Saved());

            Assert.Contains("analytics: game_over False 0 ", output);
            string lost = Shown(output, "UIRoot", "> click ExitBtn");
            Assert.Contains("PanelLost [PanelLost]", lost);
            Assert.DoesNotContain("GamePanel", lost);
            Assert.DoesNotContain("PanelRelive", lost);
            string ui = Shown(output, "UIRoot");
            Assert.Contains("PanelSelectLevel [CanvasGroup, PanelSelectLevel]", ui);
            Assert.DoesNotContain("PanelLost", ui);
            Assert.Contains("savePassChapterI = 10\n", Prefs(output));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheCompanionsDeathLosesTheSniperLevelAndTheCardRevivesHerAtFullHealth()
        {
            // The sniper level: left unguarded, the companion (100 HP) dies to the zombies. Revived among them, she
            // outlives their first blows together, 20 frames (2/3 s) later (8 to 15 each; her HP bar shows for 2 s after a hit).
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick specialLevelBtn\n"
                + "seconds 1\nclick playNormalModelGame\nseconds 130\nshow UIRoot\nclick ReliveOkBtn\nframes 20\nshow EnemyBlood(Clone)\n"
                + "show UIRoot\nquit\n", SaveFolder(("savePassChapterI", 2), ("play0LV", 5), ("ShootMode", 0), ("SpecailLevelIDversion:7", 1), ("Item5Num", 1)));

            Assert.Contains("PanelRelive [PanelRelive]", Shown(output, "UIRoot", "> click ReliveOkBtn"));
            Assert.Matches("glowBloodImg \\[Image\\] fill 0\\.[1-9]", From(output, "click ReliveOkBtn"));
            string ui = Shown(output, "UIRoot");
            Assert.DoesNotContain("PanelRelive", ui);
            Assert.Contains("GamePanel [GamePanel]\n    UIObj", ui.Replace("\r", ""));
            Assert.DoesNotContain("exception:", output);
        }
    }
}
