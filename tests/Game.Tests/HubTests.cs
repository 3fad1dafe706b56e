/*
 * Drives the game through command scripts and checks the home hub and its popups, guides, supply,
 * sign-in and video rewards. Most tests build a save folder with Save, pass GameRun.Play a script
 * that starts with Hub, and assert on the printed output, slicing it at the echoed commands with
 * Between and After. Tests that must move the game's clock or flags mid-run pass a static method
 * to Isolated; that method calls Boot, runs Execute in steps and reads game objects between them.
 * Runs given the same folder share its PlayerPrefs, so each Play call sees what the earlier ones
 * saved, and their order matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // A3 home hub (PanelRoleSelect with the PanelTop and PanelDown bars), B10 tutorial, C4 7-day sign-in, C5 supply,
    // C6 online box, daily gift and first-purchase popup, C7 rewarded video.
    public class HubTests
    {
        /// <summary>
        /// Script prefix for every hub test: wait out the start-up, press start, then wait 3
        /// seconds so the hub is up before the test's own commands run.
        /// </summary>
        const string Hub = "seconds 5\nclick startBtn\nseconds 3\n";

        // A returning player's save (chapter 3 passed unless savePassChapterI is given) plus the given PlayerPrefs, under
        // the keys the game writes ("Item<id>Num": 0 gold, 1 diamonds, 12/13 red/gold boxes, 14 VIP).
        static string Save(params (string key, object value)[] values)
        {
            // The default chapter entry is placed first, so a caller's own savePassChapterI comes
            // after it in the array handed to SaveFolder.
            return SaveFolder(values.Prepend(("savePassChapterI", 3)).ToArray());
        }

        /// <summary>
        /// Uses a single run: after each panel opens, its ExitBtn goes back before the next button
        /// is pressed, so every page opens from the hub.
        /// </summary>
        [Fact]
        public void StartOpensTheHubWithBothBarsAndItsButtonsOpenTheirPanels()
        {
            string output = GameRun.Play(Hub + "show UIRoot\nclick StoryModel\nseconds 1\nshow UIRoot\nclick ExitBtn\nseconds 1\n"
                + "click weaponBtn\nseconds 1\nclick ExitBtn\nseconds 1\nclick boxBtn\nseconds 1\nclick ExitBtn\nseconds 1\n"
                + "click achieveBtn\nseconds 1\nclick ExitBtn\nseconds 1\nclick enemyCardBtn\nseconds 1\nclick ExitBtn\nseconds 1\n"
                + "click roleBtn\nseconds 1\nclick ExitBtn\nseconds 1\nclick shopBtn\nseconds 1\nclick ExitBtn\nseconds 1\n"
                + "click ShopBtn\nseconds 1\nshow PanelShop\nclick ExitBtn\nseconds 1\nshow PanelRoleSelect\nclick ExitBtn\nseconds 1\nshow UIRoot\nquit\n", Save());

            // The first dump of UIRoot, taken before StoryModel is pressed, is the hub as Start
            // leaves it.
            string hub = Between(output, "show UIRoot", "click StoryModel");
            Assert.Contains("PanelRoleSelect [PanelRoleSelect]", hub);
            Assert.Contains("PanelTop [PanelTop]", hub);
            Assert.Contains("PanelDown [PanelDown]", hub);
            // Story mode opens the normal level list; the match ignores case.
            Assert.Contains("normalModelPanel", Between(output, "click StoryModel", "click ExitBtn"), StringComparison.OrdinalIgnoreCase);
            // Each bottom-bar button and the top bar's shop button open their panel; the top bar's back button returns to the hub.
            foreach (string page in new[] { "PanelGun", "PanelBox", "PanelAchieve", "PanelEnemyCard", "PanelTalent", "PanelShop" })
            {
                // The trailing space ends the page name, so one page's name can't match as the
                // start of a longer one.
                Assert.Contains("analytics: game_page PanelRoleSelect " + page + " ", output);
                Assert.Contains("analytics: game_page " + page + " PanelRoleSelect ", output);
            }
            Assert.Contains("MoneyPage", Between(output, "show PanelShop", "click ExitBtn"));
            Assert.Contains("PanelRoleSelect [PanelRoleSelect]", After(output, "show PanelRoleSelect"));
            // Back from the hub pops it and reopens the main menu.
            string menu = output.Substring(output.LastIndexOf("> show UIRoot", StringComparison.Ordinal));
            Assert.Contains("PanelMain [", menu);
            Assert.DoesNotContain("PanelRoleSelect", menu);
            Assert.DoesNotContain("PanelTop", menu);
            NoException(output);
        }

        /// <summary>
        /// Chapter 11 passed hides the bounty button and chapter 13 passed shows it;
        /// BountyGuideShowsOnceAtChapter12 covers chapter 12.
        /// </summary>
        [Fact]
        public void BountyModeShowsFromChapter12AndOpensTheBountyLevels()
        {
            Assert.Contains("error: no active object 'RewardModel'", GameRun.Play(Hub + "show RewardModel\nquit\n", Save(("savePassChapterI", 11))));

            string output = GameRun.Play(Hub + "click RewardModel\nseconds 1\nshow PanelSelectLevel\nquit\n", Save(("savePassChapterI", 13)));

            // The bounty button opens the same level select panel with the bounty list instead of
            // the normal one.
            Assert.Contains("awardModelPanel", After(output, "show PanelSelectLevel"));
            Assert.DoesNotContain("normalModelPanel", After(output, "show PanelSelectLevel"), StringComparison.OrdinalIgnoreCase);
            NoException(output);
        }

        [Fact]
        public void DraggingARoleAreaTurnsOnlyThatRoleByHalfTheDrag()
        {
            // Each role turns by half the horizontal drag, against its direction. The first swipe
            // drags 40 over role1's side of the screen and leaves role1 at 340 degrees (-20) while
            // role2 stays at 0. The second drags -20 over role2's side and turns role2 to 10.
            string output = GameRun.Play(Hub + "swipe 400 360 40 0 4\ntransform role1\ntransform role2\nswipe 880 360 -20 0 2\ntransform role2\nquit\n", Save());

            Assert.Contains("role1 position (0.0, 0.0, 0.0) rotation (0.0, 340.0, ", Between(output, "transform role1", "transform role2"));
            // The pattern allows -0.0 in the first rotation component, since a rotation's sign can
            // print either way for zero.
            Assert.Matches("role2 [^\\n]*rotation \\(-?0\\.0, 0\\.0,", Between(output, "transform role2", "swipe 880 360 -20 0 2"));
            Assert.Matches("role2 [^\\n]*rotation \\(-?0\\.0, 10\\.0,", output.Substring(output.LastIndexOf("> transform role2", StringComparison.Ordinal)));
            NoException(output);
        }

        /// <summary>
        /// Pressing Escape must not pop the hub back to the main menu as the top bar's back button
        /// does.
        /// </summary>
        [Fact]
        public void EscapeOnTheHubRunsNoBackActionAndTheHubStays()
        {
            // Only PraisePage registers a back action (UIManager.PanelAction); nothing on the hub does.
            string output = GameRun.Play(Hub + "key Escape\nseconds 1\nshow UIRoot\nquit\n", Save());

            Assert.Contains("PanelRoleSelect [PanelRoleSelect]", After(output, "show UIRoot"));
            Assert.DoesNotContain("PanelMain", After(output, "show UIRoot"));
            NoException(output);
        }

        [Fact]
        public void BadgesShowTheUnclaimedSupplyTheDueSignInsAndTheBoxCount()
        {
            // VIP on, 2 red and 3 gold boxes, and 999 cards for gun 0 should light every badge and
            // put the sum of the two box counts on the bottom bar.
            string output = GameRun.Play(Hub + "show PanelRoleSelect\nshow PanelDown\nquit\n", Save(("Item14Num", 1), ("Item12Num", 2), ("Item13Num", 3), ("gunClipNum0", 999)));

            string hub = Between(output, "show PanelRoleSelect", "show PanelDown");
            Assert.Contains("SupplyRemind", hub);
            Assert.Contains("SignIn7dayRemind", hub);
            Assert.Contains("SignIn30dayRemind", hub);
            Assert.Contains("WeaponRemind", After(output, "show PanelDown"));
            // Box count is 2 red plus 3 gold, printed as 5.
            Assert.Contains("BoxNumTxt [Text] \"5\"", After(output, "show PanelDown"));

            // A new save without VIP or gun cards: the 7-day and weapon badges go away, and 150
            // gold boxes print as 99, so the label is capped there.
            output = GameRun.Play(Hub + "show PanelRoleSelect\nshow PanelDown\nquit\n", Save(("Item13Num", 150)));
            Assert.DoesNotContain("SignIn7dayRemind", Between(output, "show PanelRoleSelect", "show PanelDown"));
            Assert.DoesNotContain("WeaponRemind", After(output, "show PanelDown"));
            Assert.Contains("BoxNumTxt [Text] \"99\"", After(output, "show PanelDown"));
            NoException(output);
        }

        // The crates on offer are random: the first one the page lists.
        static string FirstCrate(string output, string command)
        {
            // Returns the first "supplyBtn" plus one digit after the command's output, or an empty
            // string when no crate is listed.
            return Regex.Match(After(output, command), "supplyBtn\\d").Value;
        }

        [Fact]
        public void SupplyPickIsSavedInTransitAcrossARestartAndGetBtnGrantsItAfterTheTransitTime()
        {
            // One folder for all four runs: the first only reads which crates are offered, so the
            // second can click one that exists.
            string folder = Save();
            string output = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nshow OuttransitPage\nquit\n", folder);
            // Offers are random, so the crate is read from the page instead of being named.
            string crate = FirstCrate(output, "show OuttransitPage");
            output = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nclick " + crate + "\nseconds 2\nclick entrueBtn\nseconds 1\nshow UIRoot\nprefs\nquit\n", folder);

            Assert.Contains("PanelRoleSelect [PanelRoleSelect]", After(output, "show UIRoot"));
            string prefs = After(output, "prefs");
            // After a crate is picked and confirmed, curSupplyState is 2 and only that crate's
            // flag is set.
            Assert.Contains("curSupplyState = 2", prefs);
            // Substring(9) drops "supplyBtn" (9 characters) and keeps the digit, e.g. "supplyBtn3"
            // gives mySupplyIsGet3.
            Assert.Contains("mySupplyIsGet" + crate.Substring(9) + " = 1", prefs);
            Assert.Single(Regex.Matches(prefs, "mySupplyIsGet\\d = 1"));
            NoException(output);

            // Reopened right away, the supply shows a countdown just under 24 hours and no button
            // to collect.
            output = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nshow PanelSupply\nquit\n", folder);
            Assert.Contains("CutTimeText [Text] \"23:59:", After(output, "show PanelSupply"));
            Assert.DoesNotContain("getBtn", After(output, "show PanelSupply"));

            // The transit (24 h) is over: the crate has arrived and the ad at getBtn grants it.
            string file = Path.Combine(folder, "playerprefs.json");
            // Reads the send time that PlayerPrefs stored as a string of ticks, captured as
            // digits.
            string sent = Regex.Match(File.ReadAllText(file), "\"lastGetSupplyTime\": \\{\\s*\"t\": \"s\",\\s*\"v\": \"(\\d+)\"").Groups[1].Value;
            // Moves the send time back 25 hours: 36,000,000,000 ticks is one hour (10,000,000
            // ticks a second times 3,600), times 25. The next run then finds the 24-hour transit
            // over.
            File.WriteAllText(file, File.ReadAllText(file).Replace(sent, (long.Parse(sent) - 25 * 36000000000L).ToString()));
            // The hub button is dumped first to show its badge, then the crate is collected
            // through the ad at getBtn.
            output = GameRun.Play(Hub + "show supplyBtn\nclick supplyBtn\nseconds 1\nclick getBtn\nseconds 1\nshow PanelGetSomething\nshow PanelSupply\nprefs\nquit\n", folder);

            Assert.Contains("SupplyRemind", After(output, "show supplyBtn"));
            // The run prints an ad line when getBtn plays the ad.
            Assert.Contains("ad: -4", output);
            // A gun-card crate shows in the gun reward row, any other in the plain one.
            Assert.Matches("UI(Gun)?AwardItem\\(Clone\\) \\[UIAwardItem", After(output, "show PanelGetSomething"));
            Assert.Contains("OuttransitPage", After(output, "show PanelSupply"));
            prefs = After(output, "prefs");
            // Collecting resets curSupplyState to 1 and clears every crate flag, so the next offer
            // starts empty.
            Assert.Contains("curSupplyState = 1", prefs);
            Assert.DoesNotMatch("mySupplyIsGet\\d = 1", prefs);
            NoException(output);
        }

        [Fact]
        public void SupplyTakesOneCrateWithoutVipAndTwoWithVip()
        {
            // Same pick of two crates with and without VIP; only the count saved differs.
            foreach (bool vip in new[] { false, true })
            {
                // Each case gets a new folder so the first pass's picks can't carry into the
                // second.
                string folder = vip ? Save(("Item14Num", 1)) : Save();
                string output = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nshow OuttransitPage\nquit\n", folder);
                var crates = Regex.Matches(After(output, "show OuttransitPage"), "supplyBtn\\d").Select(m => m.Value).ToArray();
                // Clicks two different crates before confirming; without VIP the second click must
                // not add a second saved pick.
                output = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nclick " + crates[0] + "\nseconds 2\nclick " + crates[1] + "\nseconds 2\n"
                    + "click entrueBtn\nseconds 1\nprefs\nquit\n", folder);

                // One flag without VIP, two with it.
                Assert.Equal(vip ? 2 : 1, Regex.Matches(After(output, "prefs"), "mySupplyIsGet\\d = 1").Count);
                NoException(output);
            }

            // A save holding two of the four crates on offer gets two more, not four.
            string partial = GameRun.Play(Hub + "click supplyBtn\nseconds 1\nshow OuttransitPage\nprefs\nquit\n",
                Save(("refreshSupplyTime", "999999999999999999"), ("mySupplyChoice0", 1), ("mySupplyChoice1", 2)));
            // Cuts the text at the prefs echo so only the page's listing is counted.
            string offered = After(partial, "show OuttransitPage").Split("> prefs")[0];
            // The page still lists four crates, including the two already held.
            Assert.Equal(4, Regex.Matches(offered, "supplyBtn\\d").Count);
            Assert.Contains("supplyBtn1", offered);
            Assert.Contains("supplyBtn2", offered);
            // Choices are kept under indices 0 to 3; no fifth choice key is written when more
            // crates are added.
            Assert.DoesNotContain("mySupplyChoice4", After(partial, "prefs"));
            NoException(partial);
        }

        [Fact]
        public void OnlineBoxCountsDownTenMinutesAndIsHiddenWhenTheDailyAdIsUsed()
        {
            // A box every 10 minutes of real time: before then the box is locked and a click grants nothing.
            string output = GameRun.Play(Hub + "click StoryModel\nseconds 1\nshow OnlineBoxBtn\nclick OnlineBoxBtn\nseconds 1\nprefs\nquit\n", Save());

            // The countdown starts from 10:00, so right after the story panel opens it reads
            // 09:5x.
            Assert.Contains("ShowTimeTxt [Text] \"09:5", After(output, "show OnlineBoxBtn"));
            // A click before the time is up writes neither the box item nor the box counter.
            Assert.DoesNotContain("Item11Num", After(output, "prefs"));
            Assert.DoesNotContain("OnlineBoxNum", After(output, "prefs"));
            NoException(output);

            // The daily ad count is used and its reset time is far in the future, so the button
            // isn't shown at all.
            output = GameRun.Play(Hub + "click StoryModel\nseconds 1\nshow OnlineBoxBtn\nquit\n", Save(("ADLookNumOnlineBox", 1), ("ADLookNumtime", "999999999999999999")));
            Assert.Contains("error: no active object 'OnlineBoxBtn'", output);
        }

        // The online box's 10 minutes and the gun-clip refresh run on real time (DateTimeOffset.Now): these two set the
        // game's clock or flag as 10 minutes of waiting would, then go on with the player's commands.
        [Fact]
        public void OnlineBoxGrantsAGreenBoxAfterTenMinutesAndCountsItDown() { Isolated(typeof(HubTests), nameof(OnlineBoxAfterTenMinutes)); }

        /// <summary>
        /// Subtracting 10 * 60 * 10,000,000 ticks (6,000,000,000, i.e. 10 minutes) from
        /// OnlineAwardTime makes the box due without waiting; one frame lets the hub see it before
        /// the click.
        /// </summary>
        static void OnlineBoxAfterTenMinutes()
        {
            Boot(Save());
            Execute("seconds 5\nclick startBtn\nseconds 3\nclick StoryModel\nseconds 1");
            DataManager.Instance.OnlineAwardTime -= 10 * 60 * 10000000L;
            Execute("frames 1\nclick OnlineBoxBtn\nseconds 1");
            // The click grants one box under item id 11 and stores 2 as the box counter.
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("Item11Num"));
            Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt("OnlineBoxNum"));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void TopBarBackWithTheGunClipRefreshFlagOpensTheOffersAndStillGoesBack() { Isolated(typeof(HubTests), nameof(BackWithGunClipFlag)); }

        /// <summary>
        /// The flag is set while the gun panel is open, so the top bar's back button finds it set.
        /// </summary>
        static void BackWithGunClipFlag()
        {
            Boot(Save());
            Execute("seconds 5\nclick startBtn\nseconds 3\nclick weaponBtn\nseconds 1");
            GameManager.instance.RefreshGunClipFlag = true;
            Execute("click PanelTop/ExitBtn\nseconds 1");
            // Back opens the gun-clip offers, keeps the hub, closes the gun panel and clears the
            // flag, so the offers open only once.
            Assert.NotNull(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelOnlineGunClip));
            Assert.NotNull(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelRoleSelect));
            Assert.Null(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelGun));
            Assert.False(GameManager.instance.RefreshGunClipFlag);
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        // Unity calls OnEnable again when a shown object is hidden and shown again (as when its parent is): the hub's popups,
        // its top bar and the offers and level select panels then work as on their first showing.
        [Fact]
        public void PopupsBarsAndPanelsShownAgainWorkAsOnTheirFirstShowing() { Isolated(typeof(HubTests), nameof(ShownAgain)); }

        /// <summary>
        /// Boot returns the running output, read with ToString after each Execute. One talent point
        /// and 100 diamonds let the talent and gold-purchase steps run.
        /// </summary>
        static void ShownAgain()
        {
            var output = Boot(Save(("play0canAddTalentCount", 1), ("Item1Num", 100)));
            Execute(Hub + "seconds 3");
            // Both popups are found by name while the hub shows them.
            UnityEngine.GameObject[] popups = { UnityEngine.GameObject.Find("MainMenuGiftObj"), UnityEngine.GameObject.Find("FirstPayGun") };
            foreach (UnityEngine.GameObject popup in popups)
            {
                // Hiding and showing each popup makes Unity run its OnEnable again.
                popup.SetActive(false);
                popup.SetActive(true);
            }
            Execute("frames 2");
            // Two frames after showing again, each popup's content is open.
            Assert.All(popups, p => Assert.True(p.transform.Find("Content").gameObject.activeSelf));
            Execute("seconds 3");
            // Three seconds later each closes by itself, as it did on its first showing.
            Assert.All(popups, p => Assert.False(p.transform.Find("Content").gameObject.activeSelf, p.name + " closes by itself again"));

            // Short of gold for a talent: the prompt, shown again, still closes when gold is bought there with diamonds.
            Execute("click roleBtn\nseconds 1\nclick Talent0\nclick OKBtn\nframes 1");
            UnityEngine.GameObject lack = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelMoneyLack);
            lack.SetActive(false);
            lack.SetActive(true);
            // Buys gold with diamonds from the prompt's shop item, closes the reward panel, then
            // goes back to the hub.
            Execute("seconds 1\nclick ShopItem5/btnBuy\nseconds 1\nclick PanelGetSomething/ExitBtn\nseconds 1\nclick PanelTop/ExitBtn\nseconds 1");
            // The purchase gave 1,000 gold, and the prompt is gone, so the shown-again prompt
            // still closes on purchase.
            Assert.Equal(1000, ItemManager.Instance.GetItem(ItemIdEnum.金币));
            Assert.Null(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelMoneyLack));

            UnityEngine.GameObject top = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelTop);
            top.SetActive(false);
            top.SetActive(true);
            // Gold added after the top bar is shown again must still reach its label: 1,000 plus
            // 100 prints as 1100.
            ItemManager.Instance.AddItem(ItemIdEnum.金币, 100);
            Execute("frames 1\nshow goldNum");
            Assert.Contains("goldNum [Text] \"1100\"", After(output.ToString(), "show goldNum"));

            Execute("click RoleGunClipBtn\nseconds 1");
            UnityEngine.GameObject offers = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelOnlineGunClip);
            offers.SetActive(false);
            offers.SetActive(true);
            Execute("frames 1");
            // The offers panel lists two offers after showing again, the same count as on its
            // first showing.
            Assert.Equal(2, offers.GetComponentsInChildren<OnlineGunClipChild>().Length);

            Execute("click PanelOnlineGunClip/Content/Close\nseconds 1\nclick StoryModel\nseconds 1");
            UnityEngine.GameObject levels = Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelSelectLevel);
            levels.SetActive(false);
            levels.SetActive(true);
            Execute("frames 1\nclick Chapter1/LevelInfo(Clone)\nseconds 1\nshow levelID");
            // The level select, shown again, holds one LevelInfo per chapter level, not a second
            // set.
            Assert.Equal(DataManager.Instance.ChapterMaxNum, levels.GetComponentsInChildren<LevelInfo>().Length);
            // Clicking chapter 1's level node opens its info page for level 2.
            Assert.Contains("levelID [Text] \"Level 2\"", After(output.ToString(), "show levelID"));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void DailyGiftPopsUpFromChapter2ClosesByItselfAndItsPurchaseAnsweredUnpaidGrantsNothing()
        {
            // A save with only chapter 1 passed gets no daily gift popup.
            Assert.Contains("error: no active object 'MainMenuGiftObj'", GameRun.Play(Hub + "show MainMenuGiftObj\nquit\n", Save(("savePassChapterI", 1))));

            // The gift is dumped 1.5 seconds after start, again after 3 more seconds, then
            // reopened with Open and bought.
            string output = GameRun.Play("seconds 5\nclick startBtn\nseconds 1.5\nshow MainMenuGiftObj\nseconds 3\nshow MainMenuGiftObj\n"
                + "click MainMenuGiftObj/Open\nseconds 1\nclick MainMenuGiftObj/Content/DailyBoxGift/BuyBtn\nseconds 1\nshow PanelSendMessage\nprefs\nquit\n", Save());

            Assert.Contains("DailyBoxGift [DailyBoxGift]", Between(output, "show MainMenuGiftObj", "seconds 3"));
            // The "seconds 3\n> show" marker picks the second dump, after the popup has closed its
            // content.
            Assert.DoesNotContain("Content", Between(output, "seconds 3\n> show MainMenuGiftObj", "click MainMenuGiftObj/Open"));
            // The buy request goes to the store; the answer comes back unpaid.
            Assert.Contains("store: buy 17", output);
            Assert.Contains("sendmessageText [Text] \"Purchase failed\"", After(output, "show PanelSendMessage"));
            string prefs = After(output, "prefs");
            // Unpaid, no gold box is granted and the gift's time is not stored.
            Assert.DoesNotContain("Item13Num", prefs);
            Assert.DoesNotContain("dailyBoxItemTime", prefs);
            NoException(output);
        }

        [Fact]
        public void FirstPurchaseGunPopupClosesByItselfReopensAndItsPurchaseAnsweredUnpaidGrantsNoGun()
        {
            // Same steps as the daily gift, with one more dump after Open to check the popup
            // reopens.
            string output = GameRun.Play("seconds 5\nclick startBtn\nseconds 1.5\nshow FirstPayGun\nseconds 3\nshow FirstPayGun\n"
                + "click FirstPayGun/Open\nseconds 1\nshow FirstPayGun\nclick FirstPayGun/Content/GunShopItem/BuyBtn\nseconds 1\nshow PanelSendMessage\nprefs\nquit\n", Save());

            Assert.Contains("GunShopItem [GunShopItem]", Between(output, "show FirstPayGun", "seconds 3"));
            Assert.DoesNotContain("Content", Between(output, "seconds 3\n> show FirstPayGun", "click FirstPayGun/Open"));
            // Open shows the gun offer again.
            Assert.Contains("GunShopItem [GunShopItem]", Between(output, "seconds 1\n> show FirstPayGun", "click FirstPayGun/Content/GunShopItem/BuyBtn"));
            Assert.Contains("store: buy 18", output);
            Assert.Contains("sendmessageText [Text] \"Purchase failed\"", After(output, "show PanelSendMessage"));
            // Neither gun key is saved as owned after the unpaid answer.
            Assert.DoesNotMatch("gun10have = 1|gun16have = 1", After(output, "prefs"));
            NoException(output);
        }

        [Fact]
        public void VideoGivesOneHundredDiamondsShownInTheTopBar()
        {
            // One video adds 100 diamonds to an empty save.
            string output = GameRun.Play(Hub + "click videoBtn\nseconds 1\nshow diamondNum\nshow PanelGetSomething\nprefs\nquit\n", Save());

            Assert.Contains("diamondNum [Text] \"100\"", After(output, "show diamondNum"));
            Assert.Contains("awardNum [Text] \"X100\"", After(output, "show PanelGetSomething"));
            string prefs = After(output, "prefs");
            Assert.Contains("Item1Num = 100", prefs);
            // Each video raises the day's count by one.
            Assert.Contains("ADLookNumMainDiamond = 1", prefs);
            NoException(output);
        }

        [Fact]
        public void VideoIsHiddenAtTheDailyLimitUntilTheNextDay()
        {
            // Five videos watched and a reset time far in the future hide the button.
            string output = GameRun.Play(Hub + "show videoBtn\nquit\n", Save(("ADLookNumMainDiamond", 5), ("ADLookNumtime", "999999999999999999")));
            Assert.Contains("error: no active object 'videoBtn'", output);

            // The day's reset time has passed: the count goes back to 0 and the button shows again.
            output = GameRun.Play(Hub + "show videoBtn\nprefs\nquit\n", Save(("ADLookNumMainDiamond", 5), ("ADLookNumtime", "1")));
            Assert.Contains("videoBtn [Button", After(output, "show videoBtn"));
            Assert.Contains("ADLookNumMainDiamond = 0", After(output, "prefs"));
            NoException(output);
        }

        [Fact]
        public void SevenDaySignInGivesVipTheDaysRewardOnceADayAndSendsOthersToTheVipPage()
        {
            // VIP is on, and the same folder is used for the next-day check so the first run's
            // sign-in is kept.
            string folder = Save(("Item14Num", 1));
            // Clicks day 1 and then day 2 in one run; only day 1 is due.
            string output = GameRun.Play(Hub + "click signIn7Btn\nseconds 1\nclick signAward1\nseconds 1\nclick signAward2\nseconds 1\nshow signAward1\nprefs\nquit\n", folder);

            Assert.Contains("getAwardImg [Image]", After(output, "show signAward1"));
            string prefs = After(output, "prefs");
            // Day 1 gives 1,000 gold; day 2's click gives no diamonds and only moves the day
            // counter to 2.
            Assert.Contains("Item0Num = 1000", prefs);
            Assert.Contains("Sign7DayID = 2", prefs);
            Assert.DoesNotContain("Item1Num", prefs);
            NoException(output);

            // The next start the same day: day 2 is not due yet.
            output = GameRun.Play(Hub + "click signIn7Btn\nseconds 1\nclick signAward2\nseconds 1\nprefs\nquit\n", folder);
            Assert.Contains("Sign7DayID = 2", After(output, "prefs"));
            Assert.DoesNotContain("Item1Num", After(output, "prefs"));

            // Without VIP the sign-in button opens the VIP page instead of the sign-in panel.
            output = GameRun.Play(Hub + "click signIn7Btn\nseconds 1\nshow UIRoot\nquit\n", Save());
            Assert.Contains("VipPage", After(output, "show UIRoot"));
            Assert.DoesNotContain("PanelSignIn", After(output, "show UIRoot"));
            NoException(output);
        }

        [Fact]
        public void TutorialPointsTheNewPlayerAtStoryModelThenAtTheLevelAndTheBoxStepLeadsIntoPanelBox()
        {
            // Chapter 0 passed makes the player new, so the hub's first guide step points at
            // StoryModel and the level select then points at a level node.
            string output = GameRun.Play(Hub + "show PanelTutorial\nclick StoryModel\nseconds 1\nshow UIRoot\n"
                + "click PanelTutorial/LevelInfo(Clone)\nseconds 1\nshow PanelTutorial\nquit\n", Save(("savePassChapterI", 0)));

            string guide = Between(output, "show PanelTutorial", "click StoryModel");
            Assert.Contains("explainText [Text] \"Tap here to start a level\"", guide);
            // The leading spaces match the button's indented line under PanelTutorial, not just
            // any text holding its name.
            Assert.Contains("  StoryModel [Button", guide);
            // The hub's step ends and the level select shows its own step on the next level.
            string levels = Between(output, "show UIRoot", "click PanelTutorial/LevelInfo(Clone)");
            // In the UIRoot dump, PanelTutorial holds a LevelInfo copy for level 2, listed before
            // PanelSelectLevel.
            Assert.Matches("PanelTutorial \\[PanelTutorial\\][\\s\\S]*\\n    LevelInfo\\(Clone\\)[\\s\\S]*levelId \\[Text\\] \"2\"[\\s\\S]*PanelSelectLevel", levels);
            // The level's info page continues the guide at its play button.
            Assert.Contains("explainText [Text] \"Tap to start the fight\"", output.Substring(output.LastIndexOf("> show PanelTutorial", StringComparison.Ordinal)));
            Assert.Contains("  playNormalModelGame [", output.Substring(output.LastIndexOf("> show PanelTutorial", StringComparison.Ordinal)));
            Assert.DoesNotContain("ERROR", output);
            NoException(output);

            // Chapter 1 passed turns the guide to the box button, whose click opens PanelBox and
            // its own step.
            output = GameRun.Play(Hub + "show PanelTutorial\nclick boxBtn\nseconds 1\nshow PanelTutorial\nquit\n", Save(("savePassChapterI", 1)));
            Assert.Contains("  boxBtn [Button", Between(output, "show PanelTutorial", "click boxBtn"));
            Assert.Contains("analytics: game_page PanelRoleSelect PanelBox ", output);
            Assert.Contains("explainText [Text] \"Tap to open the chest\"", output.Substring(output.LastIndexOf("> show PanelTutorial", StringComparison.Ordinal)));
            // The steps built in code (the level node above, the box button) carry no explain text and show no bubble.
            Assert.DoesNotContain("explainTF", Between(output, "show PanelTutorial", "click boxBtn"));
            NoException(output);
        }

        // The gun guide: chapter 1 tops gun 0's cards up to its build cost, chapter 4 to its level-2 cost; the pane is
        // drawn with the new count, so the build and upgrade buttons stand under the guide's finger and start their work.
        [Fact]
        public void GunGuidePointsAtTheBuildAndUpgradeButtonsItTopsUpAndTheyStartTheirWork()
        {
            // Goes through the guide's weapon step and gun choice, dumping the tutorial after
            // each.
            const string Guide = "click PanelTutorial/weaponBtn\nseconds 1\nshow PanelTutorial\nclick PanelTutorial/GunBtnsChild(Clone)\nseconds 1\nshow PanelTutorial\n";
            // Chapter 1 and the first box guide done, with 1,000 gold: the guide's build step is
            // next.
            string output = GameRun.Play(Hub + Guide + "click PanelTutorial/exchangeBtn\nseconds 1\nprefs\nquit\n",
                Save(("savePassChapterI", 1), ("isTeachFirstOpenBox", 1), ("Item0Num", 1000)));
            Assert.DoesNotContain("ERROR", output);
            // The build button stands in the tutorial's dump taken after the gun is chosen.
            Assert.Contains("  exchangeBtn [", Between(output, "show PanelTutorial", "prefs").Split("> show PanelTutorial\n")[2]);
            Assert.Contains("madeState0 = 0\n", After(output, "prefs"));
            // Building sets gun 0's state to 0 and costs 500 of the 1,000 gold.
            Assert.Contains("Item0Num = 500\n", After(output, "prefs"));
            NoException(output);

            // Chapter 4, both box guides done and gun 0 owned with 3 cards: the guide's upgrade
            // step is next.
            output = GameRun.Play(Hub + Guide + "click PanelTutorial/updateBtn\nseconds 1\nprefs\nquit\n", Save(("savePassChapterI", 4),
                ("isTeachFirstOpenBox", 1), ("isTeachSecondOpenBox", 1), ("gun0have", 1), ("gunClipNum0", 3), ("Item0Num", 1000)));
            Assert.Contains("  updateBtn [", Between(output, "show PanelTutorial", "prefs").Split("> show PanelTutorial\n")[2]);
            // Upgrading sets state 2 and uses all of gun 0's cards, leaving 0.
            Assert.Contains("madeState0 = 2\n", After(output, "prefs"));
            Assert.Contains("gunClipNum0 = 0\n", After(output, "prefs"));
            NoException(output);
        }

        [Fact]
        public void BountyGuideShowsOnceAtChapter12()
        {
            // Shared folder so the second run sees that the guide was already shown.
            string folder = Save(("savePassChapterI", 12));
            string output = GameRun.Play(Hub + "show PanelTutorial\nprefs\nquit\n", folder);

            // At chapter 12 the guide points at the bounty button.
            Assert.Contains("explainText [Text] \"Go to bounty mode to earn rewards\"", After(output, "show PanelTutorial"));
            Assert.Contains("  RewardModel [Button", After(output, "show PanelTutorial"));
            NoException(output);

            // The next start with the same save shows no guide.
            output = GameRun.Play(Hub + "show PanelTutorial\nquit\n", folder);
            Assert.Contains("error: no active object 'PanelTutorial'", output);
        }
    }
}
