/*
 * Tests a headshot mark and many single scripts in the game. The first class drives a whole game
 * through a command script and reads its printed output. The engine class boots the host in this
 * process and builds objects in code. Each engine test boots a fresh host with its own save folder
 * and creates objects inactive through Hidden. It sets their fields, activates them, advances the
 * host by frames, then checks transforms, materials, active flags and printed text. The FPS test
 * reads 30.00, so 30 frames are one second. Every engine test ends by requiring that Host counted
 * no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Game.Tests.GameRun;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // E11–E14 on the start: the head-kill mark that a headshot pops over the HUD (ShowEnemyEffect on Prefab/UI/HeadKillEffect).
    public class RemainingTests
    {
        /// <summary>
        /// The timings below follow the command script, so changing a frame or second count shifts
        /// every later reading of the mark.
        /// </summary>
        [Fact]
        public void AHeadshotPopsTheHeadKillMarkWhichRisesAndGoes()
        {
            // Chapter 2 with the sniper rifle: 534 frames of walking bring the player 10 m short of the preset zombie; the
            // view tilted to its head, one shot kills it (as in EnemiesTests).
            string folder = SaveFolder(("savePassChapterI", 2), ("play0LV", 5), ("ShootMode", 0), ("play0Gun0", 28));
            // The fire button is held for only 3 frames, enough for the single sniper shot. The
            // mark is read with `transform` 2 frames after the release, 5 frames later, and after
            // one more second. After a further second, `show` reports on it.
            string output = GameRun.Play("seconds 3\nclick startBtn\nseconds 2\nclick StoryModel\nseconds 1\nclick Chapter2/LevelInfo(Clone)\n"
                + "seconds 1\nclick playNormalModelGame\nseconds 5\nswipe 300 300 0 200 534\nswipe 900 300 0 66 10\nseconds 1\n"
                + "press LeftShootBtn\nframes 3\nrelease LeftShootBtn\nframes 2\ntransform HeadKillEffect(Clone)\nframes 5\n"
                + "transform HeadKillEffect(Clone)\nseconds 1\ntransform HeadKillEffect(Clone)\nseconds 1\nshow HeadKillEffect(Clone)\nquit\n", folder);

            // It pops up (scale 5, then 1), rises 50 over a second while it fades, then hides.
            string[] marks = output.Split('\n').Where(l => l.StartsWith("HeadKillEffect(Clone) position")).ToArray();
            // Three lines carry the prefix, one for each `transform` command. The final `show`
            // finds no active mark, so it prints an error instead of a pose.
            Assert.Equal(3, marks.Length);
            // First reading, 2 frames after the release: the mark sits at height 80 and is still
            // larger than its resting scale while it pops.
            Assert.Contains("position (0.0, 80.0, 0.0)", marks[0]);
            Assert.DoesNotContain("scale (1.0, 1.0, 1.0)", marks[0]);
            // Seven frames after the release, the pop has settled at scale 1.
            Assert.Contains("scale (1.0, 1.0, 1.0)", marks[1]);
            // A second later it has risen to between 100.0 and 139.9. Rising 50 from 80 gives 130,
            // inside that range.
            Assert.Matches("position \\(0\\.0, 1[0-3][0-9]\\.\\d, 0\\.0\\)", marks[2]);
            // The error from the last `show` is how the test learns that the mark is hidden by
            // then.
            Assert.Contains("error: no active object 'HeadKillEffect(Clone)'", output);
            Assert.DoesNotContain("exception:", output);
        }
    }

    // The scripts whose objects exist only in the missing art (models, effects, hub and train scenes): each is put on an
    // object made in code as the engine would (its fields set before it wakes, as a prefab's are), then shown.
    [Collection("engine")]
    public class RemainingEngineTests
    {
        /// <summary>
        /// The host's output is captured in a fresh writer that tests can search as text. The game
        /// assembly is found through the type InitData. When no save folder is given, a new one is
        /// made, so tests do not share saved progress.
        /// </summary>
        static StringWriter Boot(string firstScene = null, string saveFolder = null)
        {
            var output = new StringWriter();
            Host.Boot(AppContext.BaseDirectory, typeof(InitData).Assembly, firstScene, output, saveFolder ?? GameRun.NewSaveFolder());
            return output;
        }

        // An object made inactive, so its scripts wake only when shown, after their fields are set.
        static GameObject Hidden(string name, params Type[] components)
        {
            // The object is deactivated before any component is added. Added scripts then stay
            // asleep until the test activates it, after it has set their fields. Adding components
            // first would let them wake with their default fields.
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Floats count as equal within 0.02 either side, which absorbs per-frame rounding in the
        /// timed animations.
        /// </summary>
        static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.02f, expected + 0.02f); }

        /// <summary>
        /// Vectors count as equal when their distance is under 0.05. The failure message shows both
        /// values.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected + ", got " + actual); }

        /// <summary>
        /// Six scripts are woken together. Their poses are read at once, after one second and after
        /// two seconds, then three of them are hidden again.
        /// </summary>
        [Fact]
        public void ShownObjectsPopTurnAndSlideAndHiddenOnesGoBack()
        {
            // The return value is unused, because this test reads poses rather than output.
            Boot();
            var pop = Hidden("pop", typeof(DoScale));
            var turn = Hidden("turn", typeof(DoRotate));
            // DoRotate's target rotation, a quarter turn about y.
            turn.GetComponent<DoRotate>().RotateV3 = new Vector3(0, 90, 0);
            var grow = Hidden("grow", typeof(AutoToScale));
            grow.GetComponent<AutoToScale>().mScale = Vector3.one;
            grow.GetComponent<AutoToScale>().mTime = 0.5f;
            var slide = Hidden("slide", typeof(IsOnEnableState));
            // IsOnEnableState is set to slide to 100 on x.
            slide.GetComponent<IsOnEnableState>().vet1 = new Vector3(100, 0, 0);
            var pulse = Hidden("pulse", typeof(Image), typeof(EffectImageChangeScaleAndAlpha));
            // The pulse's interval is 3, and its scale is read after one second and after two.
            pulse.GetComponent<EffectImageChangeScaleAndAlpha>()._intervalTime = 3;
            var gun = Hidden("gun", typeof(MeshRenderer), typeof(SetGunsRoteControl));
            // The gun's fade works on its own renderer, because thisShander points back at the
            // same object.
            gun.GetComponent<SetGunsRoteControl>().thisShander = gun;
            // All six scripts wake here in array order, each with the fields set above.
            foreach (GameObject go in new[] { pop, turn, grow, slide, pulse, gun }) go.SetActive(true);

            // The gun model turns in from a quarter turn, three times as big, from transparent.
            Near(2f, grow.transform.localScale.x);
            // On waking, the gun jumps to its start pose: three times as big, turned 270° about y,
            // and fully transparent.
            Near(3f, gun.transform.localScale.x);
            Near(270f, gun.transform.localEulerAngles.y);
            Near(0f, gun.GetComponent<Renderer>().material.GetFloat("_AlphaScale"));
            // 30 frames, one second.
            Host.Frames(30);
            // After one second, the pop has settled at 1.15, the turn has reached 90°, the grow is
            // back to 1 (its 0.5 s are over), the slide is at 100, and the gun has turned in and
            // become opaque.
            Near(new Vector3(1.15f, 1.15f, 1.15f), pop.transform.localScale);
            Near(90f, turn.transform.localEulerAngles.y);
            Near(Vector3.one, grow.transform.localScale);
            Near(new Vector3(100, 0, 0), slide.transform.localPosition);
            // The pulse is halfway at 0.5 after one second and reaches 1 after the second one.
            Near(0.5f, pulse.transform.localScale.x);
            Near(Vector3.zero, gun.transform.localEulerAngles);
            Near(1f, gun.GetComponent<Renderer>().material.GetFloat("_AlphaScale"));
            Host.Frames(30);
            Near(1f, pulse.transform.localScale.x);

            // Only pop, turn and slide are hidden, and each goes back to its resting value as soon
            // as it is disabled.
            foreach (GameObject go in new[] { pop, turn, slide }) go.SetActive(false);
            Near(Vector3.one, pop.transform.localScale);
            Near(0f, turn.transform.localEulerAngles.y);
            Near(Vector3.zero, slide.transform.localPosition);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// Three scripts act when they wake. The hint's fade is then timed against frame counts.
        /// </summary>
        [Fact]
        public void ShownObjectsFadeOutAndShowOrHideOthers()
        {
            Boot();
            var hint = Hidden("hint", typeof(Image), typeof(AutoColor));
            // The hint stays opaque for 0.5 s, which is 15 frames.
            hint.GetComponent<AutoColor>().life = 0.5f;
            hint.GetComponent<AutoColor>().destroyTime = 0.5f;
            // The fire object is a bare object, kept hidden until the muzzle script wakes.
            var fire = new GameObject("fire");
            fire.SetActive(false);
            var muzzle = Hidden("muzzle", typeof(ShowGunFire));
            muzzle.GetComponent<ShowGunFire>().effectObjs = new[] { fire };
            var a = new GameObject("a");
            var b = new GameObject("b");
            var hider = Hidden("hider", typeof(HideTf));
            // HideTf is given two active objects to hide.
            hider.GetComponent<HideTf>().tfs = new[] { a.transform, b.transform };
            foreach (GameObject go in new[] { hint, muzzle, hider }) go.SetActive(true);

            // Waking the muzzle shows its effect object, and waking the hider hides both of its
            // objects.
            Assert.True(fire.activeSelf);
            Assert.False(a.activeSelf || b.activeSelf);
            // The hint stays opaque for its life, then fades (a new fade each frame, from full alpha).
            Host.Frames(14);
            Assert.Equal(1f, hint.GetComponent<Image>().color.a);
            // 18 frames are 0.6 s, 0.1 s into the fade. The alpha has dropped but is still well
            // above zero.
            Host.Frames(4);
            Assert.InRange(hint.GetComponent<Image>().color.a, 0.3f, 0.99f);
            // 168 frames in all leave the hint almost fully transparent.
            Host.Frames(150);
            Assert.True(hint.GetComponent<Image>().color.a < 0.05f, "alpha " + hint.GetComponent<Image>().color.a);
            // Disabling and enabling again restarts the hint at full alpha.
            hint.SetActive(false);
            hint.SetActive(true);
            Assert.Equal(1f, hint.GetComponent<Image>().color.a);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// NumberController is given eight digit objects, eight columns and a panel, then a target
        /// number.
        /// </summary>
        [Fact]
        public void AScoreShowsItsDigitsInTheLastColumns()
        {
            Boot();
            var score = Hidden("score", typeof(NumberController));
            var controller = score.GetComponent<NumberController>();
            controller.numberObjs = Enumerable.Range(0, 8).Select(i => new GameObject("digit" + i)).ToArray();
            // Each column needs a RectTransform, because its localPosition.y is what gets checked.
            controller.numberParents = controller.numberObjs.Select(d => new GameObject("column", typeof(RectTransform)).transform).ToArray();
            controller.numberPanel = new GameObject("panel");
            score.SetActive(true);
            // The target is set after the controller has woken. It then has 60 frames (2 s) to
            // roll its columns.
            controller.SetTargetNumber(37);
            Host.Frames(60);

            // 37 fills the last two of the eight columns, the zeros before it stay hidden, and each column settles on its digit.
            Assert.Equal(new[] { false, false, false, false, false, false, true, true }, controller.numberObjs.Select(d => d.activeSelf));
            // Both readings fit 50 per digit: column 6 shows 3 (3 × 50 = 150), and column 7 shows
            // 7 (7 × 50 = 350).
            Near(150f, controller.numberParents[6].localPosition.y);
            Near(350f, controller.numberParents[7].localPosition.y);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// GameEventDispatcher is checked with two awkward cases: an event sent from inside a
        /// dispatch, and a listener removed while the list is being walked.
        /// </summary>
        [Fact]
        public void AListenerThatSendsAnotherEventLeavesTheRestOfTheListToRun()
        {
            Boot();
            var calls = new System.Collections.Generic.List<string>();
            // The variable is declared before the lambda so the lambda can name itself when it
            // removes itself.
            OnEvent second = null;
            second = (sender, e) => { calls.Add("second"); GameEventDispatcher.removeListener("TestOuter", second); };
            GameEventDispatcher.addListener("TestInner", (sender, e) => calls.Add("inner"));
            // The first listener sends TestInner in the middle of the TestOuter dispatch.
            GameEventDispatcher.addListener("TestOuter", (sender, e) => { calls.Add("first"); GameEventDispatcher.dispatcherEvent(null, new GameEvent("TestInner")); });
            GameEventDispatcher.addListener("TestOuter", second);
            GameEventDispatcher.addListener("TestOuter", (sender, e) => calls.Add("third"));

            GameEventDispatcher.dispatcherEvent(null, new GameEvent("TestOuter"));
            // The nested dispatch runs to its end before the outer one continues. The self-removal
            // of "second" does not make "third" get skipped.
            Assert.Equal(new[] { "first", "inner", "second", "third" }, calls);
            // The listener that took itself off is gone from the next dispatch.
            calls.Clear();
            GameEventDispatcher.dispatcherEvent(null, new GameEvent("TestOuter"));
            Assert.Equal(new[] { "first", "inner", "third" }, calls);
        }

        /// <summary>
        /// The skill is woken under an enemy whose animator plays a one-second Attack clip. The two
        /// steps are then sampled at two moments.
        /// </summary>
        [Fact]
        public void ASkillStepHidesAtItsTimeWhileALaterStepIsOn()
        {
            Boot();
            var enemy = Hidden("enemy", typeof(Animator), typeof(RoleBase));
            Animator animator = enemy.GetComponent<Animator>();
            // The enemy's animator starts in Attack, a clip 1 s long, so clip fractions equal
            // seconds.
            animator.defaultState = "Attack";
            animator.states = new[] { new AnimatorState { name = "Attack", length = 1 } };
            var steps = new[] { new GameObject("slash"), new GameObject("dust") };
            // Both steps are parented under the enemy and start hidden.
            foreach (GameObject step in steps) { step.transform.SetParent(enemy.transform); step.SetActive(false); }
            var skill = new GameObject("skill");
            skill.transform.SetParent(enemy.transform);
            skill.SetActive(false);
            var normal = skill.AddComponent<NormalSkill>();
            // An empty array means no effects, so only the steps act.
            normal.showEffects = new NormalSkill.ShowEffect[0];
            // The slash shows from the start to 0.6 of the clip, the dust from 0.3 to 0.9.
            normal.SkillSteps = new[]
            {
                new NormalSkill.SkillStep { StartWithAnim = 0, HideWithAnim = 0.6f, isAutoHide = true, skillStepTF = steps[0].transform },
                new NormalSkill.SkillStep { StartWithAnim = 0.3f, HideWithAnim = 0.9f, isAutoHide = true, skillStepTF = steps[1].transform },
            };
            // The enemy is woken before the skill, so the skill finds an enemy that is already
            // awake.
            enemy.SetActive(true);
            skill.SetActive(true);
            var role = enemy.GetComponent<RoleBase>();
            var seen = new System.Collections.Generic.List<string>();
            for (int frame = 0; frame < 33; frame++)
            {
                // Before each frame, the role's animaInfo is refreshed from the animator, so
                // anything that reads it sees the clip's current progress.
                role.animaInfo = animator.GetCurrentAnimatorStateInfo(0);
                Host.Frames(1);
                // The sample after frame 12 is taken at 13 frames (≈0.43 s), when both steps are
                // inside their windows. The sample after frame 21 is at 22 frames (≈0.73 s), when
                // the slash is past 0.6 but the dust is still before 0.9.
                if (frame == 12 || frame == 21) seen.Add(steps[0].activeSelf + " " + steps[1].activeSelf);
            }

            // The loop runs 33 frames (1.1 s), past both hide times.
            Assert.Equal(new[] { "True True", "False True" }, seen);
            // With both steps hidden at the end of the clip, the skill ends.
            Assert.False(skill.activeSelf);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// Five scene scripts are woken together and checked at 1 s, 1.1 s, 2 s and about 3.3 s.
        /// </summary>
        [Fact]
        public void SceneObjectsScrollMoveExpireAndAnimate()
        {
            Boot();
            var belt = Hidden("belt", typeof(MeshRenderer), typeof(ChangeMaterialOffest));
            // The belt's texture scrolls 0.6 a second on x.
            belt.GetComponent<ChangeMaterialOffest>().x = 0.6f;
            var target = new GameObject("target");
            // The plane's target is 16 m ahead on z.
            target.transform.position = new Vector3(0, 0, 16);
            var plane = Hidden("plane", typeof(ScenePlaneMove));
            plane.GetComponent<ScenePlaneMove>().targetTf = target.transform;
            plane.GetComponent<ScenePlaneMove>().iscanMove = true;
            var shell = Hidden("shell", typeof(Shell));
            // The shell is destroyed once its 0.5 s are up.
            shell.GetComponent<Shell>().life = 0.5f;
            var door = Hidden("door", typeof(Animator), typeof(KnockDoor));
            door.GetComponent<KnockDoor>().curState = UIEnemyState.行走2;
            var role = Hidden("role", typeof(Animator), typeof(UIRole));
            Animator roleAnimator = role.GetComponent<Animator>();
            roleAnimator.defaultState = "Idle";
            // Drink and Wave both return to Idle. UIRole switches states at a 1 s interval.
            roleAnimator.states = new[] { new AnimatorState { name = "Drink", next = "Idle" }, new AnimatorState { name = "Wave", next = "Idle" } };
            role.GetComponent<UIRole>().changeStateTmInterval = 1;
            foreach (GameObject go in new[] { belt, plane, shell, door, role }) go.SetActive(true);

            // The knocking door's animator gets its state; the hub role idles 1 s, drinks (1 s), idles 1 s, waves.
            Assert.Equal((int)UIEnemyState.行走2, door.GetComponent<Animator>().GetInteger("StateI"));
            // The plane flies at 8 m/s to its target; the casing is gone after its half second.
            Host.Frames(30);
            Near(new Vector3(0, 0, 8), plane.transform.position);
            // `== null` uses the engine's equality, which is true for a destroyed object.
            Assert.True(shell == null);
            // At 33 frames (1.1 s), the role has idled its first second and has turned to Drink.
            Host.Frames(3);
            Assert.True(roleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Drink"));
            // The belt's texture scrolls 0.6 a second, by whole turns back into -1..1.
            Host.Frames(27);
            Near(0.2f, belt.GetComponent<Renderer>().sharedMaterial.mainTextureOffset.x);
            // At 100 frames (≈3.3 s), the role has gone through idle, drink and idle, one second
            // each, and is waving. By then the plane has covered its 16 m (2 s at 8 m/s) and is
            // destroyed.
            Host.Frames(40);
            Assert.True(roleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Wave"));
            Assert.True(plane == null);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// UIDepth is given two canvases, the second with a mesh under it. One frame is enough for
        /// it to assign sorting orders.
        /// </summary>
        [Fact]
        public void UIDepthStacksThePanelsAndTheirModels()
        {
            Boot();
            var panels = new[] { new GameObject("p0", typeof(RectTransform), typeof(Canvas)), new GameObject("p1", typeof(RectTransform), typeof(Canvas)) };
            var model = new GameObject("model", typeof(MeshRenderer));
            model.transform.SetParent(panels[1].transform);
            var depth = Hidden("UIDepth", typeof(UIDepth));
            depth.GetComponent<UIDepth>().panelRTFs = panels.Select(p => p.GetComponent<RectTransform>()).ToArray();
            depth.SetActive(true);
            Host.Frames(1);

            // The panels are numbered in steps of 2, which leaves room above each panel for its
            // models.
            Assert.Equal(new[] { 0, 2 }, panels.Select(p => p.GetComponent<Canvas>().sortingOrder));
            // Each canvas overrides its sorting and gets a GraphicRaycaster, so it still takes
            // clicks.
            Assert.True(panels.All(p => p.GetComponent<Canvas>().overrideSorting && p.GetComponent<GraphicRaycaster>() != null));
            // The model sorts one above its own panel's 2.
            Assert.Equal(3, model.GetComponent<Renderer>().sortingOrder);
            Assert.Equal(0, Host.ExceptionCount);
        }

        /// <summary>
        /// Twirl and Vortex are put on an inactive camera, so each finds its shader, set before
        /// waking.
        /// </summary>
        [Fact]
        public void TwirlAndVortexSetTheirDistortionOnTheCamerasPicture()
        {
            Boot();
            var cam = Hidden("Camera", typeof(Camera), typeof(Twirl), typeof(Vortex));
            // Shaders are looked up by name, so the names must match the shader names exactly.
            cam.GetComponent<Twirl>().shader = Shader.Find("Hidden/Twirt Effect Shader");
            cam.GetComponent<Vortex>().shader = Shader.Find("Hidden/Twist Effect");
            // Only the vortex's angle is set. The twirl keeps its own values.
            cam.GetComponent<Vortex>().angle = 90;
            cam.SetActive(true);
            Host.Frames(1);

            // ImageEffectBase keeps its material in a non-public property, so it is read by
            // reflection.
            PropertyInfo material = typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic);
            var twirl = (Material)material.GetValue(cam.GetComponent<Twirl>());
            var vortex = (Material)material.GetValue(cam.GetComponent<Vortex>());
            // The twirl's angle goes to its material in radians: 50° × Deg2Rad. Its centre is
            // mid-screen, with radius 0.3 both ways.
            Near(50 * Mathf.Deg2Rad, twirl.GetFloat("_Angle"));
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), twirl.GetVector("_CenterRadius"));
            // The vortex's set 90° arrives in radians too, with radius 0.4.
            Near(90 * Mathf.Deg2Rad, vortex.GetFloat("_Angle"));
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f), vortex.GetVector("_CenterRadius"));
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void FpsShowsTheFrameRateAndTheDevice()
        {
            Boot();
            // The FPS object is made active, so it wakes at once.
            new GameObject("FPS", typeof(FPS));
            Host.Frames(100);

            // After 100 frames, the first GUI line gives the frame rate, 30.00, with quality
            // setting 2. The system name appears on another line.
            Assert.Equal("30.00 | QSetting: 2", Host.GuiTexts[0]);
            Assert.Contains("操作系统:" + SystemInfo.operatingSystem, Host.GuiTexts);
            Assert.Equal(0, Host.ExceptionCount);
        }

        // C9's unreferenced rating popups: each made from its (blank) prefab over the menu; OK and Advice go to the SDK,
        // Close and back hide them.
        [Fact]
        public void RatingPopupsSendOkAndAdviceToTheSdkAndClose() { Isolated(typeof(RemainingEngineTests), nameof(RatingPopups)); }

        /// <summary>
        /// This method is static and takes no arguments, so the test above can call it by name
        /// through Isolated.
        /// </summary>
        static void RatingPopups()
        {
            // The game starts from the Load scene with five chapters passed, then has 5 seconds to
            // reach its menu.
            StringWriter output = Boot("Load", SaveFolder(("savePassChapterI", 5)));
            Host.Execute("seconds 5");
            // The popup is instantiated from its Resources prefab over whatever the menu is
            // showing.
            GameObject five = (GameObject)Object.Instantiate(Resources.Load("FiveStar"));
            // isClickBtn starts false, and the clicks below must turn it true.
            Assert.False(DataManager.Instance.isClickBtn);
            // OK, Advice and Close are clicked in that order. Close has to come last, because it
            // hides the popup.
            foreach (string c in new[] { "click FiveStarOkBtn", "click AdviceBtn", "click Close" }) Host.Execute(c);
            Assert.False(five.activeSelf);
            Assert.True(DataManager.Instance.isClickBtn);

            // The praise page gets one frame before its buttons are clicked.
            GameObject praise = (GameObject)Object.Instantiate(Resources.Load("PraisePage"));
            Host.Frames(1);
            foreach (string c in new[] { "click praiseBtn", "click opinionBtn", "click backBtn" }) Host.Execute(c);
            Assert.False(praise.activeSelf);
            string text = output.ToString();
            // Splitting on a phrase gives one more piece than the phrase has matches. Here this
            // counts two store pages and two complaint dialogs, one of each from each popup.
            Assert.Equal(2, text.Split("store page:").Length - 1);
            Assert.Equal(2, text.Split("complaint dialog").Length - 1);
            Assert.Equal(0, Host.ExceptionCount);
        }

        // Chapter 1 replayed by a returning player (chapter 1 passed, player level 5), in this process.
        static void PlayChapter1()
        {
            // The saved progress is one chapter passed and player level 5.
            string folder = SaveFolder(("savePassChapterI", 1), ("play0LV", 5));
            // The commands below are the same menu path the text-script tests use. They are run
            // one at a time through Host.Execute.
            Boot("Load", folder);
            foreach (string c in new[] { "seconds 3", "click startBtn", "seconds 2", "click StoryModel", "seconds 1", "click Chapter1/LevelInfo(Clone)",
                "seconds 1", "click playNormalModelGame", "seconds 5" })
                Host.Execute(c);
        }

        /// <summary>
        /// Many helper scripts are woken together in a running level. Everything below is timed
        /// from that moment, at 30 frames a second.
        /// </summary>
        [Fact]
        public void InALevelTheHelpersFollowShakeAndHideThePlayerSoundItAndMarkTheEnemy()
        {
            PlayChapter1();
            MoveController player = GameSceneManager.Instance.curMoveController;
            // The shake is measured on the camera animator's transform, against the position it
            // rests at now.
            Transform shaker = player.healthController.cameraAnim.transform;
            Vector3 rest = shaker.localPosition;
            // The chapter's zombie is found by its object name.
            GameObject zombie = GameObject.Find("普通痩僵尸1(Clone)");
            var step = new AudioClip();
            // Footsteps goes on the player with a fresh clip, so the foot source's clip can be
            // compared to this one.
            player.gameObject.AddComponent<Footsteps>().moveAudioClip = step;
            var plane = Hidden("plane", typeof(PlayerPlane));
            var train = Hidden("train", typeof(MoveTrain));
            // The train is set to shake 1 s after waking, with strength 0.5, for 0.5 s.
            train.GetComponent<MoveTrain>().shakeTmConfig = 1;
            train.GetComponent<MoveTrain>().shakeStrength = 0.5f;
            train.GetComponent<MoveTrain>().shakeDuration = 0.5f;
            var sound = Hidden("sound", typeof(SetPlayEffectAudioClip));
            // A clip 2 s long, so the effect source has stopped by the end.
            sound.GetComponent<SetPlayEffectAudioClip>().effectAudioClip = new AudioClip { length = 2 };
            // An enemy's skill: an aura it carries, shown at once, and a splash spawned half a second later 1 m before it.
            var aura = new GameObject("aura");
            // `false` keeps the aura's local pose, so it sits at the zombie's origin.
            aura.transform.SetParent(zombie.transform, false);
            aura.SetActive(false);
            // The splash is a hidden template, and its spawned copy is found later as
            // "splash(Clone)".
            var splash = Hidden("splash");
            var skill = Hidden("skill", typeof(ShowSkillEffect));
            skill.transform.SetParent(zombie.transform, false);
            skill.GetComponent<ShowSkillEffect>().spawns = new[]
            {
                new ShowSkillEffect.Spawn { EffectNeedShows = new[] { new ShowSkillEffect.EffectNeedShow { isAlreadCreatWithRoleBase = true, effectTF = aura.transform } } },
                new ShowSkillEffect.Spawn { EffectNeedShows = new[] { new ShowSkillEffect.EffectNeedShow { Obj = splash } }, delayTime = 0.5f, addPointLocalV3 = Vector3.forward },
            };
            // Plane, train, sound and skill all wake here. The aura appears at once, and the
            // effect source starts playing.
            foreach (GameObject go in new[] { plane, train, sound, skill }) go.SetActive(true);
            Assert.True(aura.activeSelf);
            Assert.True(SoundManager.self.effectAS.isPlaying);

            // A cut-scene object hides the player's camera while it is shown.
            var cutScene = Hidden("cutScene", typeof(SetPlayerCameraHide));
            // Showing the cut-scene object turns the player's camera off, and hiding it turns the
            // camera back on, with no frame in between.
            cutScene.SetActive(true);
            Assert.False(player.playerCamera.enabled);
            cutScene.SetActive(false);
            Assert.True(player.playerCamera.enabled);

            // A limb broken: the mark pops over the HUD, rises from 0.55 s and hides after 2 s.
            Object.FindObjectOfType<GamePanel>().HurtDownEnemyEffect(zombie.transform.position);
            // HurtDownEnemyEffect has just made the mark, so it can be found by type.
            LimbFractureEffect mark = Object.FindObjectOfType<LimbFractureEffect>();
            Host.Frames(4);
            // Four frames in, it is still popping, at more than twice its size.
            Assert.True(mark.transform.localScale.x > 2f);

            // Walking: the plane follows the player, the steps sound; 1 s in, the train shakes the view for half a second.
            Vector3 start = player.transform.position;
            // 30 frames of pushing the stick (1 s), so the footstep clip plays.
            Host.Execute("swipe 300 300 0 200 30");
            Assert.Equal(step, SoundManager.self.footSpeakAs.clip);
            Assert.True(SoundManager.self.footSpeakAs.isPlaying);
            // At 35 frames (≈1.17 s), the player has moved over a metre and the plane stands on
            // it. The train's shake, between 1 s and 1.5 s, has moved the camera. The splash, due
            // at 0.5 s, exists.
            Host.Frames(1);
            Assert.True(Vector3.Distance(start, player.transform.position) > 1f);
            Near(player.transform.position, plane.transform.position);
            Assert.NotEqual(rest, shaker.localPosition);
            GameObject spawned = GameObject.Find("splash(Clone)");
            // The splash's 1 m forward offset is scaled by the skill's world scale.
            Near(zombie.transform.position + zombie.transform.forward * skill.transform.lossyScale.x, spawned.transform.position);
            float y = mark.transform.position.y;
            // At 51 frames (1.7 s), the shake is over and the camera is back at rest. The mark,
            // past 0.55 s, is rising but still shown.
            Host.Frames(16);
            Assert.Equal(rest, shaker.localPosition);
            Assert.True(mark.transform.position.y > y);
            Assert.True(mark.gameObject.activeSelf);
            // At 71 frames (≈2.37 s), the mark's 2 s are over, and so are the 2 s of the effect
            // clip.
            Host.Frames(20);
            Assert.False(mark.gameObject.activeSelf);
            Assert.False(SoundManager.self.effectAS.isPlaying);
            Assert.Equal(0, Host.ExceptionCount);
        }

        // The scene models (missing art) as blank prefabs made in code: a wall and a door.
        static void SubwayArt()
        {
            // The loaded Subway prefab gets Wall as child 0 and Door as child 1. The lightmap list
            // and sceneModelChild = 1 below refer to children by that order.
            var art = Resources.Load<GameObject>("SceneModel/Subway");
            foreach (string part in new[] { "Wall", "Door" }) new GameObject(part, typeof(MeshFilter), typeof(MeshRenderer)).transform.SetParent(art.transform);
        }

        [Fact]
        public void InALevelTheSceneAndTrackBuildersPlaceTheModelsLightmapsDoorsAndSegments()
        {
            PlayChapter1();
            SubwayArt();
            // The station builder starts hidden, so it reads the paths, lightmaps and door set
            // below when it wakes.
            var station = Hidden("station", typeof(SceneModelCreat));
            var colliders = new GameObject("colliders");
            colliders.transform.SetParent(station.transform);
            // The sliding door starts without a mesh. The builder must give it the Door child's
            // mesh.
            var slidingDoor = new GameObject("slidingDoor", typeof(MeshFilter), typeof(MeshRenderer));
            SceneModelCreat builder = station.GetComponent<SceneModelCreat>();
            builder.ColliderFa = colliders.transform;
            builder.SceneModelConfigPath = "Subway";
            builder.SceneColliderPath = "SubwayCollider";
            // One entry per renderer of the model, in child order: Wall, then Door with its own
            // offset.
            builder.modelConfigs = new System.Collections.Generic.List<LightmapData>
            {
                new LightmapData { lightmapIndex = 0, lightmapTilingOffset = new Vector4(0.5f, 0.5f, 0, 0) },
                new LightmapData { lightmapIndex = 1, lightmapTilingOffset = new Vector4(0.5f, 0.5f, 0.5f, 0) },
            };
            builder.sceneDoorProperty.Add(new DoorProperty { sceneModelChild = 1, doorMesh = slidingDoor });

            // A train standing at z 0 with track segments running past it at 10 m/s; a new one is laid 20 m back each
            // time the newest passes its middle (10 m from its start).
            var segment = Hidden("Track", typeof(TrackInfo));
            // The segment template's middle point lies 10 m behind its origin.
            var middle = new GameObject("middle");
            middle.transform.SetParent(segment.transform);
            middle.transform.localPosition = new Vector3(0, 0, -10);
            var rail = new GameObject("rail", typeof(MeshRenderer));
            rail.transform.SetParent(segment.transform);
            TrackInfo info = segment.GetComponent<TrackInfo>();
            info.middlePoint = middle.transform;
            info.moveSpeed = 10;
            // Each laid segment's rail renderer must end up with lightmap index 4.
            info.childLightInfoConfigs = new[] { new TrackInfo.ChildLightInfoConfig { render = rail.GetComponent<Renderer>(), lightmap = new LightmapData { lightmapIndex = 4 } } };
            var trainDoor = new GameObject("trainDoor", typeof(MeshFilter), typeof(MeshRenderer));
            var tracks = Hidden("TrackManager", typeof(TrackManager));
            TrackManager manager = tracks.GetComponent<TrackManager>();
            // The inactive segment is the template that TrackManager copies.
            manager.trackPrefab = segment;
            manager.curMoveTrain = new GameObject("train").transform;
            // New segments are laid at z −20.
            manager.creatPostionZ = -20;
            manager.SceneModelConfigPath = "Subway";
            manager.sceneDoorProperty.Add(new DoorProperty { sceneModelChild = 1, doorMesh = trainDoor });
            station.SetActive(true);
            tracks.SetActive(true);
            // One frame lets both builders wake and place their models.
            Host.Frames(1);

            Transform model = station.transform.Find("Subway(Clone)");
            // The lightmap indices land on the renderers in child order: 0 on Wall, 1 on Door.
            Assert.Equal(new[] { 0, 1 }, model.GetComponentsInChildren<Renderer>().Select(r => r.lightmapIndex));
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.5f, 0), model.Find("Door").GetComponent<Renderer>().lightmapScaleOffset);
            // The collider prefab from SceneColliderPath is put under ColliderFa.
            Assert.NotNull(colliders.transform.Find("SubwayCollider(Clone)"));
            // Both door properties pick child 1 and receive its mesh, named Door.
            Assert.Equal("Door", slidingDoor.GetComponent<MeshFilter>().sharedMesh.name);
            Assert.Equal("Door", trainDoor.GetComponent<MeshFilter>().sharedMesh.name);

            TrackInfo first = Object.FindObjectOfType<TrackInfo>();
            // At 60 frames (2 s), a second segment has been laid.
            Host.Frames(59);
            Assert.Equal(2, Object.FindObjectsOfType<TrackInfo>().Length);
            // At 150 frames (5 s), there are still exactly two segments, and the first one is
            // gone, so old segments are removed as new ones come.
            Host.Frames(90);
            TrackInfo[] laid = Object.FindObjectsOfType<TrackInfo>();
            Assert.Equal(2, laid.Length);
            Assert.True(first == null);
            // Every segment laid from the template carries index 4 on its rail.
            Assert.All(laid, t => Assert.Equal(4, t.transform.Find("rail").GetComponent<Renderer>().lightmapIndex));
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void TheCoroutineControllerOutlivesSceneLoadsAsTheOnlyCopy()
        {
            // Two controllers are made before a scene load, and one frame runs after it.
            Boot();
            var first = new GameObject("CoroutineController", typeof(CoroutineController));
            var second = new GameObject("CoroutineController", typeof(CoroutineController));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Clear");
            Host.Frames(1);

            // The first controller survives the load of Clear, while the second is destroyed,
            // leaving a single copy.
            Assert.True(first != null);
            Assert.True(second == null);
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void ThePromotionPopupShowsTheGameAndOpensItsPage()
        {
            // The popup is given its image and an open button wired to OnClickOpen before it
            // wakes.
            StringWriter output = Boot();
            var popup = Hidden("PromotionDetailUI", typeof(PromotionDetailUI));
            var img = new GameObject("img", typeof(RawImage));
            img.transform.SetParent(popup.transform);
            popup.GetComponent<PromotionDetailUI>().img = img.GetComponent<RawImage>();
            var open = new GameObject("openBtn", typeof(Image), typeof(Button));
            open.transform.SetParent(popup.transform);
            open.GetComponent<Button>().onClick.AddListener(popup.GetComponent<PromotionDetailUI>().OnClickOpen);
            popup.SetActive(true);

            var picture = new Texture2D(2, 2);
            // OpenUI is static. It receives the game's data and picture, which fill the popup that
            // is already awake.
            PromotionDetailUI.OpenUI(PromotionPos.胜利, new PromotionDataVO { gameData = new GameShowData { id = "7", downloadUrl = "https://example.com/game7" }, imgTexture = picture });
            Host.Execute("click openBtn");

            // The popup shows the very texture it was handed, and clicking open prints the game's
            // download address.
            Assert.Same(picture, img.GetComponent<RawImage>().texture);
            Assert.Contains("open url: https://example.com/game7", output.ToString());
            Assert.Equal(0, Host.ExceptionCount);
        }
    }
}
