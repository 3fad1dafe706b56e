using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A6/A7/D12: entering a level (the player, the gun, GamePanel), the touch input, shooting (hold to fire, auto-fire,
    // the gun's animation steps, reload) and the HUD. Level 2 (Level_Normal) holds one zombie 60 m straight ahead of the
    // player: out of the pistol's 50 m range until the player walks towards it.
    public class PlayTests
    {
        // A returning player (levels 0..2 passed, so no level-select guide) replays level 2 from the level select.
        const string ToLevel2 = "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\n"
            + "click Chapter2/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n";
        // A swipe on the left half: the floating stick pushed forward for 410 frames (50 m, 10 m short of the zombie, where
        // the crosshair's smallest spread stays on its body), then a rest that lets the crosshair close to that spread.
        const string WalkToTheZombie = "swipe 300 300 0 200 410\nseconds 1\n";

        static string Shown(string output, string name)
        {
            string from = output.Substring(output.LastIndexOf("> show " + name, StringComparison.Ordinal));
            int next = from.IndexOf("\n> ", StringComparison.Ordinal);
            return next < 0 ? from : from.Substring(0, next);
        }

        [Fact]
        public void NewPlayerEntersTheFirstLevelWithThePlayerTheGunAndTheHud()
        {
            // The start's story, skipped with its exit button once shown, leads into level 0.
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 6\nclick ExitBtn\nseconds 5\nshow UIRoot\nshow PlayerGun\nquit\n");

            Assert.Contains("analytics: game_level 0 基础模式 ", output);
            string ui = Shown(output, "UIRoot");
            Assert.DoesNotContain("PanelLoading", ui);
            Assert.Contains("bulletNumText [Text] \"12\"", ui);
            Assert.Contains("mess [Text] \"Kill the zombies\"", ui);
            // Auto-fire is the saved default, so the fire buttons stay hidden; no guide has been done, so no extra buttons.
            Assert.DoesNotContain("ShootBtn", ui);
            Assert.DoesNotContain("changeGunBtn", ui);
            // The gun drawn from the player's first slot, its animator object under it.
            Assert.Contains("Pistol(Clone) [GunProperty]\n    animatorFather\n      Pistol_GunBody(Clone) [Animator, GunAnimationEvent]", Shown(output, "PlayerGun"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheHudShowsHurtNumbersTheKillStreakAndTipsForTheEnemiesOutOfView()
        {
            // Chapter 1 on auto-fire: walked back into the area behind the start, the waves come from behind (out of view);
            // turned round, the player shoots them as they come. Looked at each second for 20 s.
            string looks = string.Concat(Enumerable.Repeat("seconds 1\nshow\n", 20));
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter1/LevelInfo(Clone)\n"
                + "seconds 1\nclick playNormalModelGame\nseconds 5\nswipe 300 300 0 -200 50\nseconds 3\nshow nonViewEnemyTipP\n"
                + "swipe 900 300 2466 0 60\n" + looks + "quit\n", SaveFolder(("savePassChapterI", 1), ("play0LV", 5)));

            Assert.Contains("EnemyViewTip(Clone) [EnemyViewTip, RawImage]", Shown(output, "nonViewEnemyTipP"));
            Assert.Contains("HurtNumChild(Clone) [HurtNumChild]", output);
            Assert.Matches("killNum \\[Text\\] \"[2-9]\"", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ButtonsFollowTheGuideFlagsAndTheShootMode()
        {
            string plain = GameRun.Play(ToLevel2 + "show UIObj\nquit\n", SaveFolder(("savePassChapterI", 2)));
            string guided = GameRun.Play(ToLevel2 + "show UIObj\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("isActiveGrenade", 1), ("isTeachEquipSecondGun", 1), ("ShootMode", 0)));

            string ui = Shown(plain, "UIObj");
            Assert.DoesNotContain("ShootBtn", ui);
            Assert.DoesNotContain("BoomBtn", ui);
            Assert.DoesNotContain("changeGunBtn", ui);
            ui = Shown(guided, "UIObj");
            Assert.Contains("LeftShootBtn [Button, EventTrigger]", ui);
            Assert.Contains("BoomBtn [Button, EventTriggerListener]", ui);
            Assert.Contains("recoverBtn [Button, EventTriggerListener]", ui);
            Assert.Contains("changeGunBtn [Button, EventTriggerListener]", ui);
            Assert.DoesNotContain("exception:", plain + guided);
        }

        [Fact]
        public void BountyLevelStartsWithTheEquippedGunAndItsTwoGoals()
        {
            // The bounty slots are drawn at random: tap every slot, the last one present opens its page.
            string slots = string.Concat(Enumerable.Range(0, 11).Select(i => "click AwardSlot" + i + "/AwardLevelInfo(Clone)\n"));
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick RewardModel\nseconds 1\n" + slots
                + "seconds 1\nclick playAwardModelGame\nseconds 5\nshow UIObj\nshow PlayerGun\nquit\n",
                SaveFolder(("savePassChapterI", 12), ("play0LV", 5), ("play0Gun0", 3)));

            Assert.Contains(" 赏金模式 ", output);
            string ui = Shown(output, "UIObj");
            // The level's two bounty goals (their texts depend on the goal types drawn).
            Assert.Contains("  AwardGoal0\n    goalimg0 [Image]\n    awardLevelGoal0 [Text]", ui);
            Assert.Contains("  AwardGoal1\n    goalimg1 [Image]\n    awardLevelGoal1 [Text]", ui);
            Assert.Contains("bulletNumText [Text] \"40\"", ui);
            Assert.Contains("Compact SMG(Clone) [GunProperty]", Shown(output, "PlayerGun"));
            Assert.DoesNotContain("exception:", output);
        }

        // The numbers of a `transform` line: position x, y, z, then rotation x, y, z.
        static float[] Pose(string output, string name)
        {
            Match m = Regex.Match(output.Substring(output.LastIndexOf("> transform " + name, StringComparison.Ordinal)),
                @"position \((\S+), (\S+), (\S+)\) rotation \((\S+), (\S+), (\S+)\)");
            return Enumerable.Range(1, 6).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void SwipeOnTheRightTurnsTheViewAndOnTheLeftWalks()
        {
            string output = GameRun.Play(ToLevel2 + "show UIObj\nswipe 900 300 300 0 20\nseconds 1\nshow UIObj\ntransform Jack(Clone)\n"
                + "swipe 300 300 0 200 30\ntransform Jack(Clone)\nquit\n", SaveFolder(("savePassChapterI", 2)));

            // Ahead and out of range: the crosshair's "too far" mark; after turning right the zombie is out of the crosshair.
            Assert.Contains("ShootEnemyNotEnoughIma [Image]", Shown(output.Substring(0, output.IndexOf("> swipe")), "UIObj"));
            Assert.DoesNotContain("ShootEnemyNotEnoughIma", Shown(output, "UIObj"));
            float[] turned = Pose(output.Substring(0, output.LastIndexOf("> swipe")), "Jack(Clone)");
            Assert.InRange(turned[4], 10f, 90f);
            Assert.Equal(0f, turned[2]);
            // Pushing the stick forward walks the player along the new heading: forward and to the right.
            float[] walked = Pose(output, "Jack(Clone)");
            Assert.True(walked[2] > 1f && walked[0] > 0.5f, output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void HoldingFireHurtsTheZombieEmptiesTheGunAndReloads()
        {
            string output = GameRun.Play(ToLevel2 + WalkToTheZombie + "show bulletNumText\npress LeftShootBtn\nframes 3\nshow EnemyBlood(Clone)\n"
                + "seconds 4\nshow bulletNumText\nrelease LeftShootBtn\nseconds 2\nshow bulletNumText\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("ShootMode", 0)));

            // Manual mode: walking into range fires nothing by itself.
            Assert.Contains("bulletNumText [Text] \"12\"", Shown(output.Substring(0, output.IndexOf("> press")), "bulletNumText"));
            // The first shot takes 35 of the zombie's 100 HP: its bar over its head.
            Assert.Contains("redBloodImg [Image] fill 0.65", Shown(output, "EnemyBlood(Clone)"));
            string held = output.Substring(output.IndexOf("> seconds 4"));
            Assert.Contains("bulletNumText [Text] \"0\"", Shown(held.Substring(0, held.IndexOf("> release")), "bulletNumText"));
            // Empty: the gun reloaded by itself.
            Assert.Contains("bulletNumText [Text] \"12\"", Shown(output, "bulletNumText"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AutoFireShootsOnlyOnceTheZombieIsInRange()
        {
            // 3 s of walking: 15 m, the zombie comes into range after 2 s.
            string output = GameRun.Play(ToLevel2 + "show UIObj\nswipe 300 300 0 200 90\nshow UIObj\nquit\n", SaveFolder(("savePassChapterI", 2)));

            string far = Shown(output.Substring(0, output.IndexOf("> swipe")), "UIObj");
            Assert.Contains("ShootEnemyNotEnoughIma [Image]", far);
            Assert.Contains("bulletNumText [Text] \"12\"", far);
            string near = Shown(output, "UIObj");
            Assert.DoesNotContain("ShootEnemyNotEnoughIma", near);
            Assert.DoesNotContain("bulletNumText [Text] \"12\"", near);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ReloadButtonRefillsAPartlyEmptyGun()
        {
            string output = GameRun.Play(ToLevel2 + "press LeftShootBtn\nseconds 1\nrelease LeftShootBtn\nseconds 1\nshow bulletNumText\n"
                + "click ChangeBullit\nseconds 2\nshow bulletNumText\nquit\n", SaveFolder(("savePassChapterI", 2), ("ShootMode", 0)));

            string before = Shown(output.Substring(0, output.IndexOf("> click ChangeBullit")), "bulletNumText");
            Assert.DoesNotContain("\"12\"", before);
            Assert.Contains("bulletNumText [Text] \"12\"", Shown(output, "bulletNumText"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ChangeGunHolstersThenDrawsTheSecondGun()
        {
            string output = GameRun.Play(ToLevel2 + "click changeGunBtn\nframes 2\nshow PlayerGun\nseconds 1\nshow PlayerGun\nshow bulletNumText\nquit\n",
                SaveFolder(("savePassChapterI", 2), ("isTeachEquipSecondGun", 1), ("play0Gun1", 5), ("ShootMode", 0)));

            // The switch waits for the holster clip; its end hands the new gun in, with a full magazine.
            Assert.Contains("Pistol(Clone)", Shown(output.Substring(0, output.IndexOf("> seconds 1\n> show PlayerGun")), "PlayerGun"));
            string after = Shown(output, "PlayerGun");
            Assert.Contains("Assault Rifle(Clone) [GunProperty]", after);
            Assert.DoesNotContain("Pistol", after);
            Assert.Contains("bulletNumText [Text] \"30\"", Shown(output, "bulletNumText"));
            Assert.DoesNotContain("exception:", output);
        }
    }
}
