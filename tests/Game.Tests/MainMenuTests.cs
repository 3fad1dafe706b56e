/*
 * Drives the game through GameRun.Play with a script of commands (seconds, frames, click, show,
 * prefs, quit) and an optional save folder, then checks the printed transcript. Each test cuts the
 * transcript at a command echo such as "> show UIRoot" and asserts which objects, texts and pref
 * values appear in that slice. Tests that run twice on one folder check that prefs written by the
 * first run are read back by the second.
 */
using System;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A2 main menu (PanelMain), A5 story intro, B11 settings, C4 30-day sign-in, C10 share, C12 restore, quit.
    public class MainMenuTests
    {
        /// <summary>
        /// Every script lets five seconds of game time pass before its first command.
        /// </summary>
        const string Boot = "seconds 5\n";

        [Fact]
        public void NewPlayerStartTypesTheChapter0StoryAndExitBtnLoadsLevel0()
        {
            string output = GameRun.Play(Boot + "click startBtn\nseconds 1\nshow PanelStory\nseconds 6\nclick ExitBtn\nframes 1\nshow UIRoot\nquit\n");

            // The slice is cut at the "> seconds 6" echo, so only the dump taken while the story
            // text is still typing is checked: it has started ("The virus") but not reached
            // "survive!".
            string typing = After(output, "show PanelStory");
            Assert.Matches("StoryTipTxt \\[Text\\] \"The virus [^\"]+\"", typing);
            Assert.DoesNotContain("survive!", typing.Substring(0, typing.IndexOf("> seconds 6", StringComparison.Ordinal)));
            // One frame after ExitBtn the loading panel has replaced both the story and the menu.
            string loading = After(output, "show UIRoot");
            Assert.Contains("PanelLoading [PanelLoading]", loading);
            Assert.DoesNotContain("PanelStory", loading);
            Assert.DoesNotContain("PanelMain", loading);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void StoryLoadsTheLevelByItselfAfterStayTime()
        {
            string output = GameRun.Play(Boot + "click startBtn\nseconds 7\nshow UIRoot\nseconds 4\nshow UIRoot\nquit\n");

            // Everything before the last "> show UIRoot" echo covers the dump at 7 s; the rest
            // covers the dump at 11 s.
            int second = output.LastIndexOf("> show UIRoot", StringComparison.Ordinal);
            string waiting = output.Substring(0, second);
            Assert.Contains("survive!", waiting);
            Assert.Contains("ExitBtn [", waiting);
            // The 7 s dump still shows the finished story with its ExitBtn and no loading panel,
            // so the level has not started yet.
            Assert.DoesNotContain("PanelLoading", After(waiting, "show UIRoot"));
            string loading = output.Substring(second);
            Assert.Contains("PanelLoading [PanelLoading]", loading);
            Assert.DoesNotContain("PanelStory", loading);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ReturningPlayerStartOpensRoleSelectOneSecondAfterTheCameraMoves()
        {
            // A saved chapter index of 0 makes a returning player, so Start skips the story and
            // goes to role select.
            string save = SaveFolder(("savePassChapterI", 0));
            // The dump at 0.8 s still shows the menu; by 1.2 s role select is up and the camera
            // sits at (0, 0, 2).
            string output = GameRun.Play(Boot + "click startBtn\nseconds 0.8\nshow UIRoot\nseconds 0.4\nshow UIRoot\ntransform UISenceCamera\nquit\n", save);

            int second = output.LastIndexOf("> show UIRoot", StringComparison.Ordinal);
            string moving = output.Substring(0, second);
            Assert.Contains("PanelMain [", After(moving, "show UIRoot"));
            Assert.DoesNotContain("PanelRoleSelect", moving);
            Assert.DoesNotContain("PanelStory", output);
            string after = output.Substring(second);
            Assert.Contains("PanelRoleSelect [", after);
            Assert.DoesNotContain("PanelMain", after);
            Assert.Contains("UISenceCamera position (0.0, 0.0, 2.0)", after);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void LanguageSwitchIsSavedAndLanguageTxtChangesOnTheNextEnable()
        {
            // A fresh folder, so the restart at the end reads only what this run saved.
            string save = GameRun.NewSaveFolder();
            string output = GameRun.Play(Boot + "click Options\nclick Chinese\nshow PanelSet\nclick ExitBtn\nprefs\nclick Options\nshow PanelSet\nquit\n", save);

            string switched = After(output, "show PanelSet");
            // Right after the switch, OKTxt is already in Chinese, but the Title keeps "Settings"
            // until the panel is closed and reopened; the slice ends at "> click ExitBtn" to check
            // only that first dump.
            Assert.Contains("OKTxt [Text] \"兑换\"", switched);
            Assert.Contains("Title [Text, LanguageTxt] \"Settings\"", switched.Substring(0, switched.IndexOf("> click ExitBtn", StringComparison.Ordinal)));
            // Picking Chinese saves LanguageSet as 0.
            Assert.Contains("LanguageSet = 0", output);
            Assert.Contains("Title [Text, LanguageTxt] \"设置\"", output.Substring(output.LastIndexOf("> show PanelSet", StringComparison.Ordinal)));
            Assert.DoesNotContain("exception:", output);

            // A second run on the same folder starts in Chinese, with the Chinese option marked.
            string restarted = GameRun.Play(Boot + "click Options\nshow PanelSet\nquit\n", save);
            Assert.Contains("Title [Text, LanguageTxt] \"设置\"", restarted);
            Assert.Contains("ChineseOk", restarted);
        }

        [Fact]
        public void VolumeSliderIsSavedWhenPanelSetCloses()
        {
            string output = GameRun.Play(Boot + "click Options\nslide bgVoiceSlider 0.3\nprefs\nclick ExitBtn\nprefs\nquit\n");

            string open = From(output, "slide");
            // While PanelSet is open the saved value is still 1; "\r" is removed so the "\n"
            // anchors match on any line ending.
            Assert.Contains("voiceCurSlider = 1\n", open.Substring(0, open.IndexOf("> click ExitBtn", StringComparison.Ordinal)).Replace("\r", ""));
            string closed = After(output, "click ExitBtn").Replace("\r", "");
            // Closing the panel writes 0.3 to both volume prefs.
            Assert.Contains("voiceCurSlider = 0.3\n", closed);
            Assert.Contains("effectsoundvoice = 0.3\n", closed);
            Assert.DoesNotContain("PanelSet", closed);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void EmptyRedeemCodeIsRefusedWithTheCodeErrorMessage()
        {
            // CodeTxt is typed empty, so the server call carries an empty code and the error text
            // comes back.
            string output = GameRun.Play(Boot + "click Options\ntype CodeTxt\nclick Code\nframes 1\nshow UIRoot\nquit\n");

            Assert.Contains("server: redeem \n", output.Replace("\r", ""));
            Assert.Contains("\"Invalid redeem code\"", After(output, "show UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void SignIn30OpensTheThirtyDayPanelAndClosePopsBackToTheMenu()
        {
            string output = GameRun.Play(Boot + "show signIn30Btn\nclick signIn30Btn\nshow UIRoot\nclick Close\nshow UIRoot\nquit\n");

            Assert.Contains("SignIn30dayRemind", After(output, "show signIn30Btn"));
            string signIn = After(output, "click signIn30Btn");
            // The slice stops at "> click Close" so it holds only the dump taken while the sign-in
            // panel is open.
            signIn = signIn.Substring(0, signIn.IndexOf("> click Close", StringComparison.Ordinal));
            Assert.Contains("PanelSignIn [PanelSignIn]", signIn);
            Assert.Contains("sign30DayPanel", signIn);
            Assert.DoesNotContain("sign7DayPanel", signIn);
            Assert.Contains("Close [", signIn);
            Assert.DoesNotContain("PanelMain", signIn);
            string back = After(output, "click Close");
            Assert.Contains("PanelMain [", back);
            Assert.DoesNotContain("PanelSignIn", back);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void SignIn30BadgeWaits24HoursAfterTheLastSignIn()
        {
            // Builds a save whose last claim is ago before now, in ticks, and returns what the
            // button dump printed.
            string Badge(TimeSpan ago)
            {
                long ticks = DateTimeOffset.Now.Ticks - ago.Ticks;
                string save = SaveFolder(("lastGetSign30DayTime", ticks.ToString()));
                return After(GameRun.Play(Boot + "show signIn30Btn\nquit\n", save), "show signIn30Btn");
            }

            // At 23 h the badge is still hidden and at 25 h it shows, so the threshold lies
            // between them.
            Assert.DoesNotContain("SignIn30dayRemind", Badge(TimeSpan.FromHours(23)));
            Assert.Contains("SignIn30dayRemind", Badge(TimeSpan.FromHours(25)));
        }

        // A 30-day slot (SignAward) claims its day once the 24 hours the badge counts have passed, VIP or not.
        [Fact]
        public void SignIn30ClaimsTheDayThenShowsTheWaitAndTheNextDayIsClaimedAfter24Hours()
        {
            // On a fresh save, slot 1 is claimed; slot 2 clicked straight after is refused,
            // leaving the countdown just under 24 h.
            string output = GameRun.Play(Boot + "click signIn30Btn\nframes 1\nclick sign30DayPanel/signAward1\nframes 1\n"
                + "click sign30DayPanel/signAward2\nframes 1\nshow sign30DayCutTime\nclick Close\nshow signIn30Btn\nprefs\nquit\n");
            Assert.Matches("sign30DayCutTime \\[Text\\] \"23:59:[0-5][0-9]\"", After(output, "show sign30DayCutTime"));
            Assert.DoesNotContain("SignIn30dayRemind", After(output, "show signIn30Btn"));
            // Only slot 1's reward (500 on Item0Num) is paid, and the next day to claim moves to
            // 2.
            Assert.Contains("Item0Num = 500\n", After(output, "prefs"));
            Assert.DoesNotContain("Item1Num", After(output, "prefs"));
            Assert.Contains("Sign30DayID = 2\n", After(output, "prefs"));
            NoException(output);

            // Second run: day 2 is next and the last claim was 25 h ago, so slot 2 pays 20 on
            // Item1Num and the counter moves to 3.
            long ticks = DateTimeOffset.Now.Ticks - TimeSpan.FromHours(25).Ticks;
            output = GameRun.Play(Boot + "click signIn30Btn\nframes 1\nclick sign30DayPanel/signAward2\nprefs\nquit\n",
                SaveFolder(("Sign30DayID", 2), ("lastGetSign30DayTime", ticks.ToString())));
            Assert.Contains("Item1Num = 20\n", After(output, "prefs"));
            Assert.Contains("Sign30DayID = 3\n", After(output, "prefs"));
        }

        [Fact]
        public void FaceBookShareGives200DiamondsOnceAndHidesTheButton()
        {
            string save = GameRun.NewSaveFolder();
            string output = GameRun.Play(Boot + "click FaceBook\nframes 1\nshow PanelMain\nprefs\nquit\n", save);

            Assert.Contains("facebook share", output);
            Assert.DoesNotContain("FaceBook [", After(output, "show PanelMain"));
            Assert.Contains("Item1Num = 200", output);
            Assert.Contains("FaceBookIsShared = 1", output);
            Assert.DoesNotContain("exception:", output);

            // After the restart the button is inactive, so the click only prints an error and
            // Item1Num stays at 200 rather than being paid again.
            string restarted = GameRun.Play(Boot + "show PanelMain\nclick FaceBook\nprefs\nquit\n", save);
            Assert.DoesNotContain("FaceBook [", restarted);
            Assert.Contains("error: no active object 'FaceBook'", restarted);
            Assert.Contains("Item1Num = 200", restarted);
        }

        [Fact]
        public void MenuShowsTheSdkUidAndKeepsRecoveryHidden()
        {
            string output = GameRun.Play(Boot + "show Uid\nclick RecoveryBtn\nprefs\nquit\n");

            // The captured Uid text must equal the uid printed by the prefs dump.
            string uid = System.Text.RegularExpressions.Regex.Match(output, "Uid \\[Text\\] \"(\\w+)\"").Groups[1].Value;
            Assert.NotEmpty(uid);
            Assert.Contains("GMGSDK.uid = " + uid, output);
            // RecoveryBtn is not active, so clicking it only prints an error.
            Assert.Contains("error: no active object 'RecoveryBtn'", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Theory]
        [InlineData("click BackBtn")]
        [InlineData("key Escape")]
        public void BackBtnAndEscapeExitTheGame(string command)
        {
            // The back command ends the game, so the "show PanelMain" after it is never echoed.
            string output = GameRun.Play(Boot + command + "\nshow PanelMain\nquit\n");

            Assert.Contains("> " + command, output);
            Assert.DoesNotContain("> show PanelMain", output);
            Assert.DoesNotContain("exception:", output);
        }
    }
}
