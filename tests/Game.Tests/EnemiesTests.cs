using System;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A7, the level's own side: the plots and spawners of the level scenes, the enemies (prefabs, animator steps,
    // attacks, body parts, deaths, drops) and the kill count. Story levels 1..31 share the scene Level_Normal: a preset
    // zombie lies 60 m ahead of the start; walking into the area behind the start (the player faces +z) starts three
    // waves that come in single file from behind; chapters 3 and 5..9 add one kind of special enemy (3 the axe man, 5 the
    // two that blow up, 6 the clown, 7 the hat zombie and the policeman, 8 the nun, 9 the final boss), started by walking
    // into the area on the right of the start. The destroy-goal chapters (4, 10, 16, 22, 28) have two alarms straight ahead.
    // The path on the left of the start (a dialogue, a door with its button, the empty thing to touch) ends in a camera show
    // and, 3 s after it, a cut scene.
    public class EnemiesTests
    {
        // A returning player (chapters up to N passed, player level 5) replays chapter N from the level select.
        static string ToChapter(int n)
        {
            return "seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter" + n
                + "/LevelInfo(Clone)\nseconds 1\nclick playNormalModelGame\nseconds 5\n";
        }

        // The left stick pulled back for 50 frames: about 6 m back, into the area behind the start.
        const string WalkBack = "swipe 300 300 0 -200 50\n";
        // A swipe on the right half turning the view half a turn, to face the waves.
        const string TurnAround = "swipe 900 300 2466 0 60\n";
        // A quarter turn to the right, then the stick pushed forward for 80 frames: about 10 m into the area on the right.
        const string WalkRight = "swipe 900 300 1233 0 40\nswipe 300 300 0 200 80\n";

        static string Saved(int chapter, params (string key, int value)[] prefs)
        {
            return SaveFolder(new[] { ("savePassChapterI", chapter), ("play0LV", 5) }.Concat(prefs).Select(p => (p.Item1, (object)p.Item2)).ToArray());
        }

        // Manual fire: the player does not shoot unless a fire button is held.
        static readonly (string, int) Manual = ("ShootMode", 0);

        // What the last `> show NAME` command printed (up to the next command).
        static string Shown(string output, string name)
        {
            string s = output.Substring(output.LastIndexOf("> show " + name, StringComparison.Ordinal));
            int end = s.IndexOf("\n> ", StringComparison.Ordinal);
            return end < 0 ? s : s.Substring(0, end + 1);
        }

        // What the last bare `> show` printed: every active object.
        static string All(string output)
        {
            string s = output.Substring(output.LastIndexOf("> show\n", StringComparison.Ordinal));
            int end = s.IndexOf("\n> ", 1, StringComparison.Ordinal);
            return end < 0 ? s : s.Substring(0, end + 1);
        }

        static string Before(string output, string command)
        {
            return output.Substring(0, output.IndexOf("> " + command, StringComparison.Ordinal));
        }

        [Fact]
        public void WalkingIntoTheAreaBehindTheStartSendsTheWavesThatWalkUpAndHurtThePlayer()
        {
            string output = GameRun.Play(ToChapter(1) + "show EnemySpawn\nseconds 5\nshow\n" + WalkBack + "seconds 20\nshow\nquit\n",
                Saved(1, Manual));

            // The level's first plot turned the spawner on; nothing comes until the player walks into its area.
            Assert.Contains("EnemySpawn [WaveEnemySpawnScript]", Shown(output, "EnemySpawn"));
            string before = Before(output, "swipe");
            Assert.DoesNotContain("普通痩僵尸11", before);
            Assert.DoesNotContain("hurtEffert", before);
            string after = All(output);
            // The first wave and the second, each named after its kind and a running number, came and hit the player;
            // the two that blow up are still on their way, so the blows were the ordinary zombies'.
            Assert.Contains("普通痩僵尸11 [NavMeshAgent", after);
            Assert.Contains("普通胖僵尸12 [NavMeshAgent", after);
            Assert.Contains("警察5 [NavMeshAgent", after);
            Assert.Contains("胖自爆怪8 [NavMeshAgent", after);
            Assert.Contains("轮椅自爆怪9 [NavMeshAgent", after);
            Assert.Contains("  hurtEffert", after);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheWavesWaitWhileTheLevelIsAtItsEnemyCap()
        {
            // A player of the top level (480 HP), who outlives the zombies' blows meanwhile.
            string output = GameRun.Play(ToChapter(1) + WalkBack + "seconds 15\nshow\nseconds 15\nshow\nquit\n", Saved(1, Manual, ("play0LV", 15)));

            // The preset zombie and nine from the waves make the scene's cap of 10: the tenth waits...
            string full = All(output.Substring(0, output.LastIndexOf("> seconds 15", StringComparison.Ordinal)));
            Assert.Contains("轮椅自爆怪9 [NavMeshAgent", full);
            Assert.DoesNotContain("小丑10", full);
            // ...until the two that blow up next to the player have gone.
            string later = All(output);
            Assert.DoesNotContain("胖自爆怪8", later);
            Assert.DoesNotContain("轮椅自爆怪9", later);
            Assert.Contains("小丑10 [NavMeshAgent", later);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ShootingTheWavesDownWinsTheLevelWithTheKillsAndTheDroppedGold()
        {
            // Auto-fire: turned round in the area behind the start, the player shoots the waves as they come.
            string output = GameRun.Play(ToChapter(1) + WalkBack + TurnAround + "seconds 20\nshow UIObj\nseconds 50\nshow UIRoot\nprefs\nquit\n",
                Saved(1));

            // Kills count down the level's goal (11).
            Assert.Matches("surplusNum \\[Text\\] \"([0-9]|10)\"", Shown(output, "UIObj"));
            // The goal done, the level is won: the panel shows the body and head kills and the gold the dead dropped.
            string win = Shown(output, "UIRoot");
            var kills = System.Text.RegularExpressions.Regex.Match(win, "NormalKillText \\[Text\\] \"(\\d+)\"[\\s\\S]*headKillText \\[Text\\] \"(\\d+)\"");
            Assert.True(kills.Success, win);
            Assert.Equal(11, int.Parse(kills.Groups[1].Value) + int.Parse(kills.Groups[2].Value));
            Assert.Matches("DropGoldText \\[Text\\] \"120\\+[1-9][0-9]*\"", win);
            // Every kill was with the main gun; the two that blow up are counted in their own achievements.
            Assert.Contains("Achieve9Num = 11", output);
            Assert.Contains("Achieve1Num = 1", output);
            Assert.Contains("Achieve3Num = 1", output);
            Assert.DoesNotContain("exception:", output);
        }

        // Chapter 2 with the sniper rifle (no spread): 534 frames of walking bring the player 10 m short of the preset
        // zombie; a swipe tilts the view to the head or the legs; one shot kills.
        static string SniperShot(int tilt)
        {
            return GameRun.Play(ToChapter(2) + "swipe 300 300 0 200 534\nswipe 900 300 0 " + tilt + " 10\nseconds 1\n"
                + "press LeftShootBtn\nframes 3\nrelease LeftShootBtn\nseconds 1\nshow EnemyRagdoll(Clone)\nshow surplusNum\nprefs\nquit\n",
                Saved(2, Manual, ("play0Gun0", 28)));
        }

        [Fact]
        public void AShotBreaksTheBodyPartItHitsAndTheRagdollLacksIt()
        {
            string head = SniperShot(66);
            string leg = SniperShot(-225);

            // The dead zombie's ragdoll has all its parts but the broken one; the kill counts down the goal (12).
            string ragdoll = Shown(head, "EnemyRagdoll(Clone)");
            Assert.DoesNotContain("HeadMesh", ragdoll);
            Assert.Contains("LeftLegMesh", ragdoll);
            Assert.Contains("surplusNum [Text] \"11\"", head);
            Assert.Contains("Achieve4Num = 1", head);
            ragdoll = Shown(leg, "EnemyRagdoll(Clone)");
            Assert.Contains("HeadMesh", ragdoll);
            Assert.DoesNotContain("LeftLegMesh", ragdoll);
            Assert.Contains("surplusNum [Text] \"11\"", leg);
            Assert.Contains("Achieve6Num = 1", leg);
            Assert.DoesNotContain("exception:", head + leg);
        }

        // Chapters 3 and 5..9: walk into the area on the right, then show the named objects every second.
        static string Special(int chapter, int seconds, bool manual, params string[] samples)
        {
            string each = "seconds 1\n" + string.Concat(samples.Select(n => "show " + n + "\n"));
            return GameRun.Play(ToChapter(chapter) + WalkRight + string.Concat(Enumerable.Repeat(each, seconds)) + "show UIRoot\nquit\n",
                manual ? Saved(chapter, Manual) : Saved(chapter));
        }

        [Fact]
        public void ThePolicemansShieldTakesTheShotsUntilItBreaks()
        {
            string output = Special(7, 20, false, "警察2/MiddleSpine");

            // Shot at, the shield in front of his body goes while he is still up.
            int shield = output.IndexOf("  Shield [BoxCollider, EnemyDefendItem]", StringComparison.Ordinal);
            Assert.True(shield > 0, output);
            Assert.Contains("> show 警察2/MiddleSpine\nMiddleSpine [BoxCollider]\n> ", output.Substring(shield));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheAxeManGoesBerserkHurtsThePlayerAndDropsGold()
        {
            string output = Special(3, 18, false, "斧子怪1", "ResourcePool");

            // Shot below half its life it charges with its skill swinging, until it falls and leaves its coins.
            Assert.Contains("  Skill0 [NormalSkill]", output);
            Assert.Contains("  hurtEffert", Shown(output, "UIRoot"));
            Assert.Contains("error: no active object '斧子怪1'", output);
            Assert.Contains("MonsterGold(Clone) [MonsterGold]", output);
            Assert.Contains("surplusNum [Text] \"12\"", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheNunWalksUpToThePlayerAndHitsIt()
        {
            // Manual fire and no shot: she comes the 15 m (after her entrance or a taunt) and strikes.
            string output = GameRun.Play(ToChapter(8) + WalkRight + "seconds 18\ntransform 修女1\nshow GamePanel\nquit\n", Saved(8, Manual));

            Assert.Contains("修女1 position (11.3, 0.0, -0.3)", output);
            Assert.Contains("  hurtEffert", Shown(output, "GamePanel"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheTwoSelfDestructingZombiesBlowUpNextToThePlayer()
        {
            string output = Special(5, 25, true, "ResourcePool", "talkPanel");

            // Each warns as it arrives, blows up (hurting the player) and counts as a kill.
            Assert.Contains("talkText [Text] \"Watch out! It is going to explode!\"", output);
            Assert.Contains("enemyExplosionEffect(Clone)", output);
            string end = Shown(output, "UIRoot");
            Assert.Contains("  hurtEffert", end);
            Assert.Contains("surplusNum [Text] \"13\"", end);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheClownThrowsSwordsAtThePlayer()
        {
            string output = Special(6, 20, true, "ResourcePool");

            Assert.Contains("FlySword(Clone) [FlySword]", output);
            Assert.Contains("  hurtEffert", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheFinalBossGrabsThePlayer()
        {
            string output = Special(9, 20, true, "最终爪子怪1");

            // During a grab the boss's camera takes over the player's view.
            Assert.Contains("  CatchCamera [UltimateBossCamera]", output);
            Assert.Contains("  hurtEffert", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void InTheSniperLevelTheZombiesGoForTheCompanionAndHurtIt()
        {
            // The sniper level (special level 1 in the save): the companion Larissa walks from beside the player to the
            // level's plot 20 m ahead; the zombies coming from 70 m pass the player by for her. Her HP bar shows for 2 s
            // after each hit: looked at three times a second apart.
            string look = "seconds 1\nshow EnemyBlood(Clone)\n";
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick specialLevelBtn\n"
                + "seconds 1\nclick playNormalModelGame\nseconds 55\ntransform Larissa(Clone)\n" + look + look + look + "show UIRoot\nquit\n",
                Saved(2, Manual, ("SpecailLevelIDversion:7", 1)));

            Assert.Contains("Larissa(Clone) position (1.5, 0.0, 19.5)", output);
            // The bar in the companion's colour, partly emptied.
            Assert.Matches("glowBloodImg \\[Image\\] fill 0\\.[1-8]", output);
            Assert.DoesNotContain("redBloodImg", output);
            Assert.DoesNotContain("hurtEffert", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AfterTheKillsTheDefendGoalCountsDownItsTimeThenWins()
        {
            // Chapter 3: kill 13, then hold the position for 30 s; a top-level player with the Gatling gun on auto-fire shoots
            // the waves and the timed zombies down (the axe man among them outlasts the first gun).
            string look = "seconds 10\nshow taskMessTran\n";
            string output = GameRun.Play(ToChapter(3) + WalkBack + TurnAround + "seconds 30\n" + string.Concat(Enumerable.Repeat(look, 7))
                + "show UIRoot\nquit\n", Saved(3, ("play0LV", 15), ("play0Gun0", 27)));

            Assert.Contains("mess [Text] \"Hold the position\"", output);
            Assert.Contains("PanelWin [PanelWin]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheTwoAlarmsShotDownDoTheDestroyGoalAfterTheKills()
        {
            // Chapter 10: kill 20, then destroy the 2 alarms that stand straight ahead of the start. Manual fire with the
            // Gatling gun (the waves are shot down in about 70 s; with the pistol a top-level player is sometimes overrun): a
            // 2.5 s burst at the alarms, then the fire button held at the waves.
            string output = GameRun.Play(ToChapter(10) + "show PropChapters\npress LeftShootBtn\nseconds 2.5\nrelease LeftShootBtn\nshow PropChapters\n"
                + WalkBack + TurnAround + "press LeftShootBtn\nseconds 90\nshow UIRoot\nquit\n", Saved(10, Manual, ("play0LV", 15), ("play0Gun0", 27)));

            Assert.Contains("Alarm1 [BoxCollider, Surface]", Shown(Before(output, "press"), "PropChapters"));
            Assert.DoesNotContain("Surface", Shown(output, "PropChapters"));
            Assert.Contains("PanelWin [PanelWin]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void OnceTheKillsAreDoneTheDoorsButtonDoesTheOpenDoorGoalAndWins()
        {
            // Chapter 5: kill 15, then open the door, which marks the goal current when it opens. A top-level player with the
            // Gatling gun on auto fire walks back into the area behind the start (the waves start), back to the start, a
            // three-quarter turn right and 9 m to the dialogue (the game waits while it shows), 4 m on to the door, whose
            // button shows; turned to face the waves coming from behind the start, he shoots them there.
            string output = GameRun.Play(ToChapter(5) + "swipe 300 300 0 -200 50\nswipe 300 300 0 200 50\nswipe 700 300 3700 0 120\n"
                + "swipe 300 300 0 200 110\nseconds 8\nswipe 300 300 0 200 50\nswipe 700 300 3100 0 100\nseconds 55\nshow taskMessTran\n"
                + "click openDoorBtn\nseconds 1.1\nshow taskMessTran\nseconds 1\nshow UIRoot\nquit\n", Saved(5, ("play0LV", 15), ("play0Gun0", 27)));

            Assert.Contains("mess [Text] \"Open the door\"", Shown(Before(output, "click openDoorBtn"), "taskMessTran"));
            // The door open, its goal is ticked and the level won.
            Assert.Contains("mess [Text] \"Open the door\"\n    hook\n", Shown(output, "taskMessTran"));
            Assert.Contains("PanelWin [PanelWin]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void OnceTheKillsAreDoneTouchingTheEmptyThingDoesTheEmptyGoalAndWins()
        {
            // Chapter 6: kill 16, then the empty goal, done by touching the empty thing at the end of the left path (26 m).
            // The same player shoots the waves down from the area behind the start, then turns and walks there.
            string output = GameRun.Play(ToChapter(6) + WalkBack + TurnAround + "seconds 70\nshow taskMessTran\n"
                + "swipe 700 300 1240 0 40\nswipe 300 300 0 200 290\nshow taskMessTran\nseconds 1\nshow UIRoot\nquit\n",
                Saved(6, ("play0LV", 15), ("play0Gun0", 27)));

            string before = Shown(Before(output, "swipe 700"), "taskMessTran");
            Assert.Contains("mess [Text] \"None\"", before);
            Assert.DoesNotContain("hook", before);
            Assert.Contains("mess [Text] \"None\"\n    hook\n", Shown(output, "taskMessTran"));
            Assert.Contains("PanelWin [PanelWin]", Shown(output, "UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        // Chapter 1, the left path as the player walks it (the dialogue, the door opened, the box behind it opened, the
        // door closed behind him), on to its end: 28 m from the start.
        const string ToThePathsEnd = "swipe 900 300 -1233 0 40\nswipe 300 300 0 200 81\nseconds 9\nswipe 300 300 0 200 34\nclick openDoorBtn\n"
            + "seconds 1.5\nswipe 300 300 0 200 32\nclick openDoorBtn\nseconds 2\nclick ExitBtn\nframes 2\nswipe 300 300 0 200 25\n"
            + "click clossDoorBtn\nswipe 300 300 0 200 100\n";

        [Fact]
        public void AtThePathsEndTheCameraShowMovesThePlotCameraThenGivesControlBack()
        {
            string output = GameRun.Play(ToChapter(1) + ToThePathsEnd + "seconds 1\nshow PathEnd\nshow UIObj\ntransform PlotCamera\n"
                + "transform Jack(Clone)\nswipe 300 300 0 -200 10\ntransform Jack(Clone)\nseconds 1.6\nshow PathEnd\nshow UIObj\n"
                + "swipe 300 300 0 -200 20\ntransform Jack(Clone)\nquit\n", Saved(1));

            // During the show the plot's camera is on, on its way from one side of the path to the other, the controls are
            // hidden and the stick moves nobody.
            string during = Before(output, "seconds 1.6");
            Assert.Contains("  PlotCamera [Camera]", Shown(during, "PathEnd"));
            Assert.Contains("error: no active object 'UIObj'", during);
            Assert.Matches("PathEnd/PlotCamera position \\(-30\\.0, 3\\.0, -?[0-3]\\.\\d\\)", during);
            var at = System.Text.RegularExpressions.Regex.Matches(output, "Jack\\(Clone\\) position \\([^)]*\\)");
            Assert.Equal(3, at.Count);
            Assert.Equal(at[0].Value, at[1].Value);
            // Then the show's step is done, its camera off, the controls back, and the stick moves the player again.
            string after = Shown(output, "PathEnd");
            Assert.DoesNotContain("CameraShow", after);
            Assert.DoesNotContain("PlotCamera", after);
            Assert.Contains("PauseBtn [Button", Shown(output, "UIObj"));
            Assert.NotEqual(at[1].Value, at[2].Value);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ThreeSecondsAfterTheCameraShowTheCutSceneShowsAndEnds()
        {
            string output = GameRun.Play(ToChapter(1) + ToThePathsEnd + "seconds 4\nshow PathEnd\nseconds 1.6\nshow PathEnd\nshow UIObj\n"
                + "seconds 3.1\nshow PathEnd\nshow UIObj\nquit\n", Saved(1));

            // The cut scene's step waits for its 3 s after the camera show...
            Assert.DoesNotContain("Movie", Shown(Before(output, "seconds 1.6"), "PathEnd"));
            // ...then shows the scene through the plot's camera, the controls hidden...
            string during = Before(output, "seconds 3.1");
            string scene = Shown(during, "PathEnd");
            Assert.Contains("  Movie\n", scene);
            Assert.Contains("  PlotCamera [Camera]", scene);
            Assert.Contains("error: no active object 'UIObj'", during.Substring(during.LastIndexOf("> show UIObj", StringComparison.Ordinal)));
            // ...and ends: the scene and the camera gone, the last step done, the controls back.
            string after = Shown(output, "PathEnd");
            Assert.DoesNotContain("Movie", after);
            Assert.DoesNotContain("PlotCamera", after);
            Assert.DoesNotContain("CutScene", after);
            Assert.Contains("PauseBtn [Button", Shown(output, "UIObj"));
            Assert.DoesNotContain("exception:", output);
        }
    }
}
