using System;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // D1–D10: the in-level actions of GamePanel. The story levels (Level_Normal) hold, on the left of the start, a path
    // the player walks after a quarter turn left: a dialogue (plot 1), a door with its open button (plot 2), a box that
    // appears behind the door (plot 3), the close button for the door (plot 4), a weapon box with a trial gun, an empty
    // thing to touch and a grenade to keep. Chapters 2 and 8 (collect 3 keys) have the keys just behind the start.
    // The sniper (38) and drinking (39) levels are special levels: the level select's special button opens the one the
    // save names (SpecailLevelIDversion:7, an index into PanelSelectLevel.specialLevelItems: 1 sniper, 2 drinking).
    public class LevelActionsTests
    {
        static string ToChapter(int n)
        {
            return "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter" + n
                + "/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n";
        }

        static string ToSpecial()
        {
            return "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick specialLevelBtn\nseconds 1\nclick playNormalModelGame\nseconds 6\n";
        }

        // A returning player (chapters up to N passed, player level 5: 2 grenades and 2 medicines allowed per level).
        static string Saved(int chapter, params (string key, int value)[] prefs)
        {
            return SaveFolder(new[] { ("savePassChapterI", chapter), ("play0LV", 5) }.Concat(prefs).Select(p => (p.Item1, (object)p.Item2)).ToArray());
        }

        static readonly (string, int) Manual = ("ShootMode", 0);
        // The grenade and medicine buttons show once the grenade guide is done; 5 of each in stock.
        static readonly (string, int)[] Items = { ("isActiveGrenade", 1), ("Item3Num", 5), ("Item4Num", 5), Manual };

        // Walked back into the area behind the start and turned round, facing the waves as they come.
        const string FaceTheWaves = "swipe 300 300 0 -200 50\nswipe 900 300 2466 0 60\n";

        // The left path: a quarter turn left and 9 m (the dialogue, which pauses the game until its third line is gone);
        // 4 m more to the door, opened; 4 m more to the box behind it; 3 m more to the close-door button.
        const string ToTheDialogue = "swipe 900 300 -1233 0 40\nswipe 300 300 0 200 81\n";
        const string ToTheDoor = ToTheDialogue + "seconds 9\nswipe 300 300 0 200 34\n";
        const string ToTheBox = ToTheDoor + "click openDoorBtn\nseconds 1.5\nswipe 300 300 0 200 32\n";
        const string PastTheBox = ToTheBox + "click openDoorBtn\nseconds 2\nclick ExitBtn\nframes 2\nswipe 300 300 0 200 25\n";
        const string ToTheWeaponBox = PastTheBox + "click clossDoorBtn\nswipe 300 300 0 200 25\n";

        // What the last `> show NAME` command printed (up to the next command).
        static string Shown(string output, string name)
        {
            string s = output.Substring(output.LastIndexOf("> show " + name, StringComparison.Ordinal));
            int end = s.IndexOf("\n> ", StringComparison.Ordinal);
            return end < 0 ? s : s.Substring(0, end + 1);
        }

        static string Before(string output, string command)
        {
            return output.Substring(0, output.IndexOf("> " + command, StringComparison.Ordinal));
        }

        [Fact]
        public void AGrenadeThrownAtTheWavesKillsTheZombiesAroundWhereItLands()
        {
            string output = GameRun.Play(ToChapter(1) + FaceTheWaves + "seconds 6\nshow surplusNum\nclick BoomBtn\nframes 12\n"
                + "show PlayerGun\nseconds 3\nshow surplusNum\nshow BoomBtn\nprefs\nquit\n", Saved(1, Items));

            Assert.Contains("surplusNum [Text] \"11\"", Shown(Before(output, "click BoomBtn"), "surplusNum"));
            // The gun holstered, the hand's throw with the grenade in it.
            string throwing = Shown(output, "PlayerGun");
            Assert.Contains("WeaponItem [WeaponItem]", throwing);
            Assert.Contains("GrenadeAnimatorObj [Animator, ThrowBoomBullet]\n    boomBulletTf", throwing);
            // One grenade spent (stock and the level's allowance of 2), the blast killed at least one and counts them.
            Assert.Contains("Item3Num = 4\n", output);
            Assert.Contains("bombNumText [Text] \"1\"", Shown(output, "BoomBtn"));
            Assert.DoesNotContain("surplusNum [Text] \"11\"", Shown(output, "surplusNum"));
            Assert.Matches("Achieve7Num = [1-9]\n", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void GrenadesStopAtTheLevelsAllowanceThoughMoreAreInStock()
        {
            string throwOne = "click BoomBtn\nseconds 3\n";
            string output = GameRun.Play(ToChapter(1) + throwOne + throwOne + throwOne + "show BoomBtn\nprefs\nquit\n", Saved(1, Items));

            Assert.Contains("bombNumText [Text] \"0\"", Shown(output, "BoomBtn"));
            Assert.Contains("Item3Num = 3\n", output);
            Assert.Equal(2, output.Split("花费物品：手雷").Length - 1);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void NeitherTheGunChangeNorTheGrenadeTakesPlaceWhileTheGunReloads()
        {
            // (The change itself, when the gun is idle: PlayTests.ChangeGunHolstersThenDrawsTheSecondGun.)
            string output = GameRun.Play(ToChapter(1) + "press LeftShootBtn\nseconds 1\nrelease LeftShootBtn\nseconds 1\nclick ChangeBullit\n"
                + "click changeGunBtn\nclick BoomBtn\nseconds 2\nshow PlayerGun\nshow bulletNumText\nprefs\nquit\n",
                Saved(1, Items.Concat(new[] { ("isTeachEquipSecondGun", 1), ("play0Gun1", 5) }).ToArray()));

            Assert.Contains("Pistol(Clone) [GunProperty]", Shown(output, "PlayerGun"));
            Assert.DoesNotContain("WeaponItem", Shown(output, "PlayerGun"));
            Assert.Contains("bulletNumText [Text] \"12\"", Shown(output, "bulletNumText"));
            Assert.Contains("Item3Num = 5\n", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void MedicineHealsAfterAHitAndIsNotSpentAtFullHealth()
        {
            string full = GameRun.Play(ToChapter(1) + "click recoverBtn\nframes 2\nshow recoverBtn\nshow Jack(Clone)\nprefs\nquit\n", Saved(1, Items));
            string hurt = GameRun.Play(ToChapter(1) + "swipe 300 300 0 -200 50\nseconds 25\nshow hurtEffert\nclick recoverBtn\nframes 2\n"
                + "show recoverBtn\nshow Jack(Clone)\nprefs\nquit\n", Saved(1, Items));

            Assert.Contains("recoverNumText [Text] \"2\"", Shown(full, "recoverBtn"));
            Assert.DoesNotContain("hpAddEffect", Shown(full, "Jack(Clone)"));
            Assert.Contains("Item4Num = 5\n", full);
            // Hit by the waves, the player drinks one: HP back (the heal effect on the player), one spent and counted.
            Assert.Contains("hurtEffert", Shown(hurt, "hurtEffert"));
            Assert.Contains("recoverNumText [Text] \"1\"", Shown(hurt, "recoverBtn"));
            Assert.Contains("  hpAddEffect(Clone)", Shown(hurt, "Jack(Clone)"));
            Assert.Contains("Item4Num = 4\n", hurt);
            Assert.Contains("Achieve8Num = 1\n", hurt);
            Assert.DoesNotContain("exception:", full + hurt);
        }

        [Fact]
        public void TheSprintSkillDoublesTheStrideThenWaitsOutItsCooldown()
        {
            string walk = "swipe 300 300 0 200 30\ntransform Jack(Clone)\n";
            string output = GameRun.Play(ToChapter(1) + walk + "click SkillBtn\n" + walk + "seconds 7\n" + walk + "seconds 2\nshow skill\nclick SkillBtn\n"
                + walk + "quit\n", Saved(1, Manual, ("_savePlayers0isHaveRunSkill", 1)));

            float[] z = output.Split("> transform Jack(Clone)\n").Skip(1)
                .Select(s => float.Parse(s.Substring(s.IndexOf(", 0.0, ") + 7).Split(')')[0], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            // Sprinting (10 s) goes twice as far as walking, less as it drains the stamina (5 a second of 100); once it ends,
            // the button waits its cooldown (30 s).
            Assert.InRange(z[1] - z[0], 1.8f * z[0], 2.2f * z[0]);
            Assert.InRange(z[2] - z[1], 1.4f * z[0], 1.75f * z[0]);
            Assert.Matches("Process \\[Image\\] fill 0\\.0", Shown(output, "skill"));
            Assert.InRange(z[3] - z[2], 0.9f * z[0], 1.1f * z[0]);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheDialogueShowsItsLinesInTurnAndTheNextButtonSkipsTheWait()
        {
            string output = GameRun.Play(ToChapter(1) + ToTheDialogue + "seconds 2\nshow talkWithNpcTran\nclick nextStoryBtn\nframes 4\n"
                + "show talkWithNpcTran\nseconds 2.2\nshow talkWithStoryTran\nseconds 2\nshow UIObj\nquit\n", Saved(1));

            Assert.Contains("roleTalkText [Text] \"Help! Please help me!\"", Shown(Before(output, "click nextStoryBtn"), "talkWithNpcTran"));
            string npc = Shown(output, "talkWithNpcTran");
            Assert.Contains("npcTalkTran [Image]", npc);
            Assert.Contains("NpcTalkText [Text] \"We need to find the key to open the door.\"", npc);
            Assert.Contains("storyTalkText [Text] \"Thank you for saving me!\"", Shown(output, "talkWithStoryTran"));
            Assert.DoesNotContain("talkWith", Shown(output, "UIObj"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheDoorOpensAfterItsLoadingBarAndABoxAppearsBehindIt()
        {
            string output = GameRun.Play(ToChapter(1) + ToTheDoor + "show openDoorBtn\nclick openDoorBtn\nframes 10\nshow loadingParent\n"
                + "seconds 1.5\ntransform doorTran\nshow ResourcePool\nquit\n", Saved(1));

            Assert.Contains("openDoorBtn [Button, EventTriggerListener]", Shown(output, "openDoorBtn"));
            string loading = Shown(output, "loadingParent");
            Assert.Contains("progressImg [Image] fill 0.", loading);
            Assert.Contains("doorIcon", loading);
            Assert.Contains("LeftPath/Door/doorTran position (-14.0, 0.0, 0.0) rotation (-0.0, 90.0, 0.0)", output);
            Assert.Contains("TreasureBox(Clone) [BoxCollider, Animator, BoxContral]", Shown(output, "ResourcePool"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheBoxGivesItsGoldOnceAndThenNothingInALaterPlay()
        {
            string open = "show openDoorBtn\nclick openDoorBtn\nframes 5\nshow loadingParent\nseconds 2\nshow PanelGetSomething\nclick ExitBtn\nframes 2\n"
                + "show UIRoot\nprefs\nquit\n";
            string folder = Saved(1);
            string first = GameRun.Play(ToChapter(1) + ToTheBox + open, folder);
            string again = GameRun.Play(ToChapter(1) + ToTheBox + open, folder);

            Assert.Contains("openDoorBtn [Button, EventTriggerListener]", Shown(first, "openDoorBtn"));
            Assert.Contains("boxIcon", Shown(first, "loadingParent"));
            Assert.Contains("GamingPanel\n    magnifyGlass\n    clipItem\n      GunClipItem(Clone) [GunClipItem]", Shown(first, "PanelGetSomething"));
            Assert.DoesNotContain("PanelGetSomething", Shown(first, "UIRoot"));
            Assert.Contains("Item0Num = 200\n", first);
            Assert.Contains("LevelBox0 = 1\n", first);
            Assert.Contains("Item0Num = 200\n", again);
            Assert.DoesNotContain("exception:", first + again);
        }

        [Fact]
        public void TheCloseDoorButtonShutsTheDoorBehindThePlayer()
        {
            string output = GameRun.Play(ToChapter(1) + PastTheBox + "show clossDoorBtn\nclick clossDoorBtn\nseconds 1\ntransform doorTran\n"
                + "show Plots\nquit\n", Saved(1));

            Assert.Contains("clossDoorBtn [Button, EventTriggerListener]", Shown(output, "clossDoorBtn"));
            Assert.Contains("LeftPath/Door/doorTran position (-14.0, 0.0, 0.0) rotation (-0.0, 0.0, -0.0)", output);
            // Every plot on the way is done (the camera show and the cut scene at the path's end wait under PathEnd).
            Assert.DoesNotContain("Plot", Shown(output, "Plots").Substring("> show Plots\nPlots".Length));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheWeaponBoxHandsATrialGun()
        {
            string output = GameRun.Play(ToChapter(1) + ToTheWeaponBox + "frames 3\nshow PlayerGun\nshow WeaponTrialMess(Clone)\nseconds 10\n"
                + "show WeaponTrialMess(Clone)\nquit\n", Saved(1));

            Assert.Contains("Carbine(Clone) [GunProperty]", Shown(output, "PlayerGun"));
            Assert.Contains("MessTxt [Text] \"Trial weapon: Carbine\"", Shown(Before(output, "seconds 10"), "WeaponTrialMess(Clone)"));
            // The notice drifts off and fades away.
            Assert.Contains("error: no active object 'WeaponTrialMess(Clone)'", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void KeysPickedUpOnTheWayCountForTheCollectGoal()
        {
            // Chapter 2: kill 12, then collect 3 keys. The keys lie on the way back; once the kills are done the level is won.
            string output = GameRun.Play(ToChapter(2) + "swipe 300 300 0 -200 50\nshow PropChapters\nshow getSomething\n"
                + "swipe 900 300 2466 0 60\nseconds 60\nshow UIRoot\nquit\n", Saved(2));

            string keys = Shown(output, "PropChapters");
            Assert.Contains("Chapter2Keys", keys);
            Assert.DoesNotContain("Key0", keys);
            Assert.Contains("getSomething [Text] \"Got: Key\"", Shown(output, "getSomething"));
            Assert.Contains("PanelWin [PanelWin]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        // Past the grenade, the grenade lesson (SetActiveGerande) shows the grenade button, holding the one picked up.
        [Fact]
        public void TouchingTheEmptyThingAndPickingUpTheGrenadeKeepsItAndTheLessonBehindItShowsTheGrenadeButton()
        {
            string output = GameRun.Play(ToChapter(1) + ToTheWeaponBox + "show LeftPath\nswipe 300 300 0 200 25\nswipe 300 300 0 200 20\n"
                + "show LeftPath\nshow getSomething\nshow BMBtns\nswipe 300 300 0 200 12\nshow BMBtns\nprefs\nquit\n", Saved(1));

            string before = Shown(Before(output, "swipe 300 300 0 200 20"), "LeftPath");
            Assert.Contains("NullObj [BoxCollider, Proptrigger]", before);
            Assert.Contains("Grenade [BoxCollider, Proptrigger]", before);
            string after = Shown(output, "LeftPath");
            Assert.DoesNotContain("NullObj", after);
            Assert.DoesNotContain("Grenade", after);
            Assert.Contains("getSomething [Text] \"Got: Grenade\"", Shown(output, "getSomething"));
            Assert.Contains("Item3Num = 1\n", output);
            Assert.DoesNotContain("BoomBtn", Between(output, "show BMBtns", "swipe 300 300 0 200 12"));
            Assert.Contains("BoomBtn [Button, EventTriggerListener]\n    bombNumText [Text] \"1\"\n    BoomBtnEffect\n", Shown(output, "BMBtns"));
            Assert.Contains("isActiveGrenade = 1\n", output);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheSniperLevelsLockMarksEveryEnemyThenCoolsDownAndItsScopeZoomsAndFires()
        {
            // The zombies walk in from 70 m ahead. The lock marks every one (3 by now) and fades in 1.5 s; 2 s later it
            // is still cooling down (4 s), after 2 s more it marks them all again (5 by then).
            string lockAgain = "click lockBtn\nshow lockHeadParent\n";
            string turn = "swipe 900 300 100 0 20\nseconds 1\ntransform CameraRotate\n";
            string output = GameRun.Play(ToSpecial() + "seconds 6\n" + lockAgain + "seconds 2\n" + lockAgain + "seconds 2\n" + lockAgain
                + "click sniperBtn\nseconds 1\nshow GamePanel\nshow PlayerCamera\nclick sniperShoot\nseconds 1\nshow EnemyBlood(Clone)\n"
                + turn + "slide sniperMagnify 10\nseconds 1\n" + turn + "quit\n", Saved(2, Manual, ("SpecailLevelIDversion:7", 1)));

            int[] marks = output.Split("> show lockHeadParent\n").Skip(1).Select(s => s.Split("\n> ")[0].Split("ShowLockEnemyHead(Clone)").Length - 1).ToArray();
            Assert.Equal(3, marks[0]);
            Assert.Equal(0, marks[1]);
            Assert.Equal(5, marks[2]);
            // The scope over the view (the sniper rifle's own buttons), the gun's camera off; its shot hits the zombie ahead.
            string scope = Shown(output, "GamePanel");
            Assert.Contains("sniperPanel\n    sniperShoot [Button, EventTriggerListener]\n    sniperMagnify [Slider]", scope);
            Assert.DoesNotContain("UIObj", scope);
            Assert.Contains("WeaponCamera [Camera (disabled), WeaponCamera]", Shown(output, "PlayerCamera"));
            Assert.Matches("redBloodImg \\[Image\\] fill 0\\.", Shown(output, "EnemyBlood(Clone)"));
            // Zoomed from 40 to 10 degrees, the same swipe turns the view a quarter as far.
            float[] yaw = output.Split("> transform CameraRotate\n").Skip(1)
                .Select(s => float.Parse(s.Split("rotation (")[1].Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(yaw[1] - yaw[0], 0.2f * yaw[0], 0.3f * yaw[0]);
            Assert.DoesNotContain("exception:", output);
        }

        // GameManager's bullet-time switch (off as shipped, a field of the scene UI's GameManager) turned on after boot:
        // the sniper's shot is followed by the bullet camera until it hits, then bullet time ends.
        [Fact]
        public void WithBulletTimeOnTheSniperShotIsFollowedByTheBulletCamera() { Isolated(typeof(LevelActionsTests), nameof(BulletTime)); }

        static void BulletTime()
        {
            var output = Boot(Saved(2, Manual, ("SpecailLevelIDversion:7", 1)));
            Execute(ToSpecial() + "seconds 6\n");
            GameManager.instance.isNeedBulletTime = true;
            Execute("click sniperBtn\nseconds 1\nclick sniperShoot\nframes 3");

            Assert.True(GameSceneManager.Instance.isInBulletTime);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<BulletCamera>());
            Execute("seconds 1\nshow EnemyBlood(Clone)\nseconds 2");
            Assert.Matches("redBloodImg \\[Image\\] fill 0\\.", output.ToString());
            Assert.False(GameSceneManager.Instance.isInBulletTime);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BulletCamera>());
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void TheDrinkReadyAfterItsWaitDoublesTheFistsDamageForItsTime()
        {
            // Walked back into the spawn area and turned round, the first zombie (100 HP) comes up the middle: one punch.
            string punch = "press LeftShootBtn\nframes 2\nrelease LeftShootBtn\nseconds 1\nshow EnemyBlood(Clone)\nshow surplusNum\n";
            var save = ("SpecailLevelIDversion:7", 2);
            string sober = GameRun.Play(ToSpecial() + FaceTheWaves + "seconds 14\n" + punch + "quit\n", Saved(2, Manual, save));
            // The drink is refused while its bar fills (40 s); once full it is drunk and the bar drains over 20 s. Drunk, the
            // player runs, so the same walk goes further back and the zombie is met sooner.
            string drunk = GameRun.Play(ToSpecial() + "seconds 14\nclick drinkBtn\nframes 1\nshow drinkBtn\nseconds 23\nclick drinkBtn\nseconds 1\n"
                + "show drinkBtn\n" + FaceTheWaves + "seconds 8\n" + punch + "seconds 12\nshow drinkBtn\nquit\n", Saved(2, Manual, save));

            Assert.Contains("redBloodImg [Image] fill 0.5\n", Shown(sober, "EnemyBlood(Clone)"));
            Assert.Contains("surplusNum [Text] \"15\"", Shown(sober, "surplusNum"));
            string[] bar = drunk.Split("> show drinkBtn\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
            Assert.Contains("wine [Image] fill 0.4", bar[0]);
            Assert.Contains("wine [Image] fill 0.95", bar[1]);
            Assert.Contains("error: no active object 'EnemyBlood(Clone)'", Shown(drunk, "EnemyBlood(Clone)"));
            Assert.Contains("surplusNum [Text] \"14\"", Shown(drunk, "surplusNum"));
            Assert.Contains("wine [Image] fill 0.1", bar[2]);
            Assert.DoesNotContain("exception:", sober + drunk);
        }
    }
}
