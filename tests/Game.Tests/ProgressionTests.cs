/*
 * Checks hero level-ups, talents, achievements and enemy cards by driving the game with text
 * scripts of commands (seconds, click, show, prefs, quit) over a save built by Save, then reading
 * the printed output that follows a command with After. Two tests instead pass a static method to
 * Isolated; that method boots the save, drives the game in-process through Execute and checks
 * singletons, PlayerPrefs and transforms directly. Every test ends by checking that no exception
 * was reported.
 */
using System;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // B4 level-up, B5 achievements, B6 talents, C14 enemy cards: reached from the hub (PanelRoleSelect) and its bottom bar.
    public class ProgressionTests
    {
        /// <summary>
        /// Reaches the hub: 5 s for the boot, a tap on startBtn, then 2 s for PanelRoleSelect to
        /// open.
        /// </summary>
        const string Hub = "seconds 5\nclick startBtn\nseconds 2\n";

        // A returning player's save (level 0 passed, the guide done) plus the given PlayerPrefs ints, under the keys the game writes.
        static string Save(params (string key, object value)[] values)
        {
            // The two base keys come first and the caller's pairs follow them, so Save(("play0LV",
            // 14)) yields three pairs for SaveFolder.
            return SaveFolder(new (string, object)[] { ("savePassChapterI", 0), ("isTeachEquipSecondGun", 1) }.Concat(values).ToArray());
        }

        // B9: nothing in the code opens the role-info panel (PanelDown.GoRole and PanelRoleSelect.ChoiceRole have no caller), so
        // this opens it over the booted menu as they would, then uses its arrows, its drag area and its talent button.
        [Fact]
        public void RoleInfoArrowSwapsTheRoleDragTurnsItAndTalentBtnOpensTheTalents() { Isolated(typeof(ProgressionTests), nameof(RoleInfo)); }

        /// <summary>
        /// Runs inside Isolated; it opens PanelRoleMess with OpenUI because no button leads there,
        /// then checks live objects rather than printed output.
        /// </summary>
        static void RoleInfo()
        {
            Boot(Save());
            Execute("seconds 5");
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelRoleMess);
            // Advances one frame after OpenUI so the panel's objects exist when Find looks up
            // role2.
            UnityEngine.Host.Frames(1);
            // Holds on to role2's transform so that the position and angle checks after the arrow
            // and the swipe read the same object.
            UnityEngine.Transform role2 = UnityEngine.GameObject.Find("role2").transform;
            Execute("click RightBtn\nseconds 1\nswipe 640 360 40 0 4");
            // After RightBtn the second role sits at local x 0, compared to 2 decimal places.
            Assert.Equal(0f, role2.localPosition.x, 2);
            // A 40 px drag over 4 frames turns the role to a y angle of 340, which is -20 degrees,
            // compared to 1 decimal place.
            Assert.Equal(340f, role2.eulerAngles.y, 1);
            Execute("click talentBtn");
            // talentBtn both opens PanelTalent and closes the role panel, so both lookups are
            // checked.
            Assert.NotNull(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTalent));
            Assert.Null(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelRoleMess));
            // The in-process counterpart of the "exception:" checks in the script tests.
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void TalentOkBtnPaysGoldRaisesTheSkillSpendsThePointSavesAndTheLevelPageShowsTheNewMedicineCap()
        {
            // 10 medicines held: the level page shows the carry cap (hero table: 2) over the rest; talent 2 (药剂携带额外增加) level 1 raises the cap to 5.
            string save = Save(("play0canAddTalentCount", 1), ("Item0Num", 500), ("Item4Num", 10));
            // Buys talent 2 once, dumps the prefs, then returns to the menu and opens chapter 1's
            // page to read the medicine count it shows.
            string output = GameRun.Play(Hub + "click roleBtn\nseconds 1\nclick Talent2\nshow PanelTalent/price\nclick OKBtn\nshow talentCount\nprefs\n"
                + "click PanelTop/ExitBtn\nseconds 1\nclick StoryModel\nseconds 2\nclick Chapter1/LevelInfo(Clone)\nseconds 2\nshow normalMedicineCount\nquit\n", save);

            // The 500 shown equals the 500 gold held, so the purchase leaves exactly 0 gold.
            Assert.Contains("price [Text] \"500\"", After(output, "show PanelTalent/price"));
            Assert.Contains("talentCount [Text] \"0\"", After(output, "show talentCount"));
            string prefs = After(output, "prefs");
            // The talent level is saved under hero 0 and skill index 2.
            Assert.Contains("_savePlayers0heroSkill2 = 1", prefs);
            Assert.Contains("play0canAddTalentCount = 0", prefs);
            Assert.Contains("Item0Num = 0", prefs);
            Assert.Contains("normalMedicineCount [Text] \"5/5\"", After(output, "show normalMedicineCount"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TalentShortOfGoldOpensMoneyLackAndWithoutAPointOnlyTellsSo()
        {
            // 499 gold is one short of the 500 price, while a talent point is available.
            string shortOutput = GameRun.Play(Hub + "click roleBtn\nseconds 1\nclick Talent0\nclick OKBtn\nshow UIRoot\nprefs\nquit\n",
                Save(("play0canAddTalentCount", 1), ("Item0Num", 499)));
            // The trailing " [" matches the panel's own node line under UIRoot.
            Assert.Contains("PanelMoneyLack [", After(shortOutput, "show UIRoot"));
            Assert.Contains("Item0Num = 499", After(shortOutput, "prefs"));
            Assert.Contains("play0canAddTalentCount = 1", After(shortOutput, "prefs"));
            // The talent stays unbought: no level 1 is written for skill 0.
            Assert.DoesNotContain("_savePlayers0heroSkill0 = 1", shortOutput);
            Assert.DoesNotContain("exception:", shortOutput);

            // No play0canAddTalentCount is given here, and the 500 gold would cover the price.
            string noPoint = GameRun.Play(Hub + "click roleBtn\nseconds 1\nclick Talent0\nclick OKBtn\nshow sendmessageText\nprefs\nquit\n",
                Save(("Item0Num", 500)));
            Assert.Contains("sendmessageText [Text] \"No talent points", noPoint);
            // Only a message is shown: the gold is untouched and no money panel opens.
            Assert.Contains("Item0Num = 500", After(noPoint, "prefs"));
            Assert.DoesNotContain("PanelMoneyLack", noPoint);
            Assert.DoesNotContain("exception:", noPoint);
        }

        [Fact]
        public void FinishingTheLastTalentOfAStagePaysDiamondsAndUnlocksTheNextStage()
        {
            // Stage 1 is talents 0..3 at 3 levels each; level 3 costs 50 diamonds.
            string save = Save(("play0canAddTalentCount", 1), ("Item1Num", 50), ("_savePlayers0heroSkill0", 3), ("_savePlayers0heroSkill1", 3),
                ("_savePlayers0heroSkill2", 3), ("_savePlayers0heroSkill3", 2));
            // Talent4 is the first talent of stage 2; it is shown once before the purchase of
            // talent 3's last level and once after it.
            string output = GameRun.Play(Hub + "click roleBtn\nseconds 1\nshow Talent4\nclick Talent3\nclick OKBtn\nshow Talent4\nprefs\nquit\n", save);

            // The text up to the next click command is the first Talent4 dump, from before the
            // purchase.
            Assert.Contains("LockImg", After(output, "show Talent4").Split("> click")[0]);
            // The text between the OK click and prefs holds the second Talent4 dump, taken after
            // the stage opened.
            Assert.DoesNotContain("LockImg", After(output, "click OKBtn").Split("> prefs")[0]);
            string prefs = After(output, "prefs");
            Assert.Contains("play0curTalentStage = 2", prefs);
            Assert.Contains("_savePlayers0heroSkill3 = 3", prefs);
            // Level 3 costs 50 diamonds, all 50 that were held.
            Assert.Contains("Item1Num = 0", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        // Experience for two levels at once, a level below the cap (15): the role stops at the cap and the rest is dropped.
        [Fact]
        public void ExperienceForTwoLevelsBelowTheCapStopsAtTheCap() { Isolated(typeof(ProgressionTests), nameof(TwoLevelsBelowTheCap)); }

        /// <summary>
        /// Runs inside Isolated so the experience can be set directly on DataManager before the
        /// level-up is worked out.
        /// </summary>
        static void TwoLevelsBelowTheCap()
        {
            Boot(Save(("play0LV", 14)));
            Execute("seconds 5");
            // Adds the ep of rows 14 and 15 of hero 0's table, more than one level's worth
            // starting from level 14.
            DataManager.Instance.addExpNum = (int)(ConfigData.Instance().roleConfigData[0][14].ep + ConfigData.Instance().roleConfigData[0][15].ep);
            // The call reports that a level-up took place.
            Assert.True(DataManager.Instance.ExpWithLevelUp(false));
            Assert.Equal(15, DataManager.Instance.playerLevel);
            // The leftover experience is not kept: the saved current exp goes back to 0.
            Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("playCurEp"));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void RunSkillTalentUnlocksTheSkillAndSavesIt()
        {
            // Stage 5 (run and big-head unlocks) needs hero level 13.
            string save = Save(("play0LV", 13), ("play0curTalentStage", 5), ("play0canAddTalentCount", 1), ("Item1Num", 100));
            // Talent16 is on stage 5, which the save opens together with hero level 13.
            string output = GameRun.Play(Hub + "click roleBtn\nseconds 1\nclick Talent16\nclick OKBtn\nprefs\nquit\n", save);

            string prefs = After(output, "prefs");
            Assert.Contains("_savePlayers0isHaveRunSkill = 1", prefs);
            Assert.Contains("play0canAddTalentCount = 0", prefs);
            // All 100 diamonds held go to this unlock.
            Assert.Contains("Item1Num = 0", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void WomenBtnSaysTheHeroineIsComingSoon()
        {
            // womenBtn only shows a message; no panel opens.
            string output = GameRun.Play(Hub + "click roleBtn\nseconds 1\nclick womenBtn\nshow sendmessageText\nquit\n", Save());

            Assert.Contains("sendmessageText [Text] \"Coming soon\"", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AchievementsListTheFirstUnfinishedStageAndGetBtnClaimsAFinishedOneOnce()
        {
            // Kills 60 (stage 1 target 50, reward 500 gold); headshots 150 with stage 1 already claimed (stage 2 target 300).
            string save = Save(("Achieve0Num", 60), ("Achieve4Num", 150), ("Achieve4Num0stage", 1));
            // The same getBtn#1 is clicked twice in a row so that a second payout would show up in
            // the prefs.
            string output = GameRun.Play(Hub + "show PanelDown\nclick achieveBtn\nseconds 1\nshow achieveParent\nclick getBtn#1\nclick getBtn#1\nseconds 1.5\n"
                + "show achieveParent\nprefs\nclick PanelGetSomething/ExitBtn\nclick PanelTop/ExitBtn\nseconds 1\nshow PanelDown\nquit\n", save);

            // The reminder mark on the bottom bar shows while an achievement stage can be claimed,
            // here the kills' first stage.
            Assert.Contains("AcRemind", After(output, "show PanelDown").Split("> click")[0]);
            string list = After(output, "show achieveParent");
            // Counts rows by splitting on the row's node line: pieces minus one, over the text up
            // to the next click.
            Assert.Equal(12, list.Split("> click")[0].Split("AchieveItem(Clone) [AchieveItem]").Length - 1);
            // 60 kills show as 50/50: progress is capped at the current stage's target; carriage
            // returns are dropped so the two lines match.
            Assert.Contains("nameText [Text] \"Kill ordinary zombies\"\n    progressText [Text] \"50/50\"", list.Replace("\r", ""));
            Assert.Contains("nameText [Text] \"Headshots\"\n    progressText [Text] \"150/300\"", list.Replace("\r", ""));
            string claimed = After(output, "seconds 1.5");
            // After the claim the kills row moves on to stage 2, with 60 of its 200.
            Assert.Contains("progressText [Text] \"60/200\"", claimed);
            string prefs = After(output, "prefs");
            // The 500 gold is stage 1's reward, paid a single time despite the two clicks.
            Assert.Contains("Item0Num = 500", prefs);
            Assert.Contains("Achieve0Num0stage = 1", prefs);
            // LastIndexOf picks the final PanelDown dump, taken after the claim, where the mark is
            // gone.
            Assert.DoesNotContain("AcRemind", output.Substring(output.LastIndexOf("> show PanelDown", StringComparison.Ordinal)));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AHeadshotInPlayIsCountedSavedAndListedByPanelAchieveAfterARestart()
        {
            // Chapter 2 with the sniper rifle and manual fire: walk up to the preset zombie, tilt the view to its head, one shot.
            string save = Save(("savePassChapterI", 2), ("play0LV", 5), ("ShootMode", 0), ("play0Gun0", 28));
            // Walks 534 frames toward the zombie, drags 66 px upward on the right half to raise
            // the view to its head, and fires for 3 frames.
            string play = GameRun.Play("seconds 5\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter2/LevelInfo(Clone)\nseconds 1\n"
                + "click playNormalModelGame\nseconds 5\nswipe 300 300 0 200 534\nswipe 900 300 0 66 10\nseconds 1\n"
                + "press LeftShootBtn\nframes 3\nrelease LeftShootBtn\nseconds 1\nprefs\nquit\n", save);
            // A second run with the same save, so the achievement row reads what the first run
            // saved.
            string menu = GameRun.Play(Hub + "click achieveBtn\nseconds 1\nshow AchieveItem(Clone)#5\nquit\n", save);

            Assert.Contains("Achieve4Num = 1", After(play, "prefs"));
            string row = After(menu, "show AchieveItem(Clone)#5");
            Assert.Contains("nameText [Text] \"Headshots\"", row);
            // 1 headshot against stage 1's target of 50.
            Assert.Contains("progressText [Text] \"1/50\"", row);
            Assert.DoesNotContain("exception:", play + menu);
        }

        [Fact]
        public void ClaimingAnAchievementsLastStageGrantsItsGoldBoxAndDropsItsRow()
        {
            // Monster cards: stages 1 and 2 claimed, 57 of 57 for stage 3 (reward: 1 gold box).
            string save = Save(("Achieve11Num", 57), ("Achieve11Num0stage", 1), ("Achieve11Num1stage", 1));
            // Row 12 is the monster-card achievement; its getBtn claims the last stage.
            string output = GameRun.Play(Hub + "click achieveBtn\nseconds 1\nshow AchieveItem(Clone)#12\nclick getBtn#12\nseconds 1\nshow UIRoot\nprefs\nquit\n", save);

            Assert.Contains("progressText [Text] \"57/57\"", After(output, "show AchieveItem(Clone)#12"));
            string after = After(output, "show UIRoot");
            // One row fewer than the 12 listed before, since no stage is left after the third.
            Assert.Equal(11, after.Split("AchieveItem(Clone) [AchieveItem]").Length - 1);
            Assert.Contains("PanelEffectGetBox [", after);
            string prefs = After(output, "prefs");
            // The gold box is added to the items as Item13Num.
            Assert.Contains("Item13Num = 1", prefs);
            Assert.Contains("Achieve11Num2stage = 1", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void BoxExpLevelsTheHeroUpToTheCapAddsAPointSavesAndPanelLVShowsTheNewHp()
        {
            // Level 14 with 1399 of 1400 exp: any exp a green box gives (30% a box; none in 40 boxes is under 1e-6) reaches level 15,
            // the last row of the hero table, so there is exactly one level-up and the rest of the exp is dropped.
            string save = Save(("play0LV", 14), ("playCurEp", 1399), ("Item11Num", 40));
            // Opens one box, waits for its reveal and closes the reward panel; the script repeats
            // this four times.
            string open = "click openBox1\nseconds 4\nclick PanelGetSomething/ExitBtn\n";
            string output = GameRun.Play(Hub + "click boxBtn\nseconds 1\n" + open + open + open + open + "show PanelLV\nclick PanelLV/ExitBtn\nframes 1\nshow UIRoot\nprefs\nquit\n", save);

            string lv = After(output, "show PanelLV");
            // The single level-up adds one talent point.
            Assert.Contains("AddTxt [Text] \"+1\"", lv);
            Assert.Contains("oldHP [Text] \"460\"", lv);
            Assert.Contains("newHP [Text] \"480\"", lv);
            // Unlike level 6 in the next test, level 15 brings no unlock tip.
            Assert.DoesNotContain("unlockLevelTips", lv.Split("> click")[0]);
            Assert.DoesNotContain("PanelLV", After(output, "show UIRoot"));
            string prefs = After(output, "prefs");
            Assert.Contains("play0LV = 15", prefs);
            Assert.Contains("play0canAddTalentCount = 1", prefs);
            // Exp beyond the cap is dropped rather than carried over.
            Assert.Contains("playCurEp = 0", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AWinWithEnoughExpShowsPanelLVOnceAfterTheRewardsAndIKnowBtnClosesIt()
        {
            // Chapter 1 replayed at level 5 with 499 of 500 exp: the waves shot down from the area behind the start win the level
            // (20 to 30 s after the walk); 80 s on, the rewards have played and PanelLV waits. Once tapped, it does not come back.
            string save = Save(("savePassChapterI", 1), ("play0LV", 5), ("playCurEp", 499));
            // Walks back 50 frames, turns with a 2466 px drag and then waits 80 s for the waves,
            // the win and the rewards.
            string output = GameRun.Play("seconds 5\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter1/LevelInfo(Clone)\nseconds 1\n"
                + "click playNormalModelGame\nseconds 5\nswipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\nseconds 80\nshow PanelLV\n"
                + "click PanelLV/IKnowBtn\nseconds 5\nshow UIRoot\nprefs\nquit\n", save);

            // This analytics line shows the level was won.
            Assert.Contains("analytics: game_over True", output);
            Assert.DoesNotContain("PanelLV", After(output, "show UIRoot"));
            string lv = After(output, "show PanelLV");
            // HP for level 5 and level 6: 280 and 300.
            Assert.Contains("oldHP [Text] \"280\"", lv);
            Assert.Contains("newHP [Text] \"300\"", lv);
            // Level 6 unlocks levels (isLockLevel): the tip is shown.
            Assert.Contains("unlockLevelTips", lv.Split("> click")[0]);
            string prefs = After(output, "prefs");
            Assert.Contains("play0LV = 6", prefs);
            Assert.Contains("play0canAddTalentCount = 1", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void EnemyCardsShowOwnedCardsAndGetRewardGrantsAFullSetsRewardOnce()
        {
            // Set 1 (Thin Zombie II, reward 1000 gold) complete, set 2 has one card.
            string save = Save(("enemyCard10have", 1), ("enemyCard11have", 1), ("enemyCard12have", 1), ("enemyCard20have", 1));
            // Shows item 1 (set 1) and item 3, then clicks getReward#1 twice to check that the
            // reward is paid only once.
            string output = GameRun.Play(Hub + "show PanelDown\nclick enemyCardBtn\nseconds 1\nshow EnemyCardItem(Clone)#1\nshow EnemyCardItem(Clone)#3\n"
                + "click getReward#1\nclick getReward#1\nshow EnemyCardItem(Clone)#1\nprefs\nquit\n", save);

            Assert.Contains("EnemyRemind", After(output, "show PanelDown").Split("> click")[0]);
            Assert.Contains("nameText1 [Text] \"Thin Zombie II\"", After(output, "show EnemyCardItem(Clone)#1"));
            // Item 1's own text, cut off at the next show, carries one check mark per owned card:
            // all three.
            Assert.Equal(3, After(output, "show EnemyCardItem(Clone)#1").Split("> show EnemyCardItem(Clone)#3")[0].Split("checkImg").Length - 1);
            string one = After(output, "show EnemyCardItem(Clone)#3").Split("> click")[0];
            Assert.Contains("\"Fat Zombie\"", one);
            // The one owned card of set 2 is checked and its other two cards show a blank mark.
            Assert.Equal(1, one.Split("checkImg").Length - 1);
            Assert.Equal(2, one.Split("blaskImg").Length - 1);
            string prefs = After(output, "prefs");
            // 1000 gold paid once, although getReward was clicked twice.
            Assert.Contains("Item0Num = 1000", prefs);
            Assert.Contains("enemyCard1isget = 1", prefs);
            // The last dump of item 1, taken after the claim, shows the set shaded.
            Assert.Contains("shadow", output.Substring(output.LastIndexOf("> show EnemyCardItem(Clone)#1", StringComparison.Ordinal)));
            Assert.DoesNotContain("exception:", output);
        }
    }
}
