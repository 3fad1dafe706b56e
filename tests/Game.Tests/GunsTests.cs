/*
 * Drives the gun panel, the online card offers and the card jackpots through scripted player
 * commands, then checks what each run printed and the PlayerPrefs it saved. Most tests build a
 * script from Hub or Guns, run it with GameRun.Play on a folder from Save, and read values back
 * with Pref from the `prefs` dump. Two tests reuse one save folder over two runs, so the second
 * run starts from what the first saved. The clock-driven tests run inside Isolated, so after Boot
 * they can change GameManager and DataManager statics directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // B1/B2 gun panel (tabs, list, select, equip, compose, upgrade, speed-up, buy), C11 online gun-clip offers,
    // C13 gun-card jackpot: reached from the hub (PanelRoleSelect), its bottom bar's weaponBtn and RoleGunClipBtn.
    public class GunsTests
    {
        /// <summary>
        /// Waits for the title, taps startBtn and waits 2 s, ending on the hub.
        /// </summary>
        const string Hub = "seconds 5\nclick startBtn\nseconds 2\n";
        /// <summary>
        /// Hub plus a tap on weaponBtn and 1 s, so a script starts with the gun panel open.
        /// </summary>
        const string Guns = Hub + "click weaponBtn\nseconds 1\n";

        // A returning player's save at chapter 6 who has done the gun guide (isTeachEquipSecondGun), plus the given
        // PlayerPrefs under the keys the game writes: ItemManager's "Item<id>Num" (0 gold, 1 diamonds) and
        // PlayerPrefsExtend's "gun<i>have", "gunClipNum<i>", "savePassChapterI".
        static string Save(params (string key, object value)[] values)
        {
            // The defaults come first, so a pair in values with the same key, like
            // ("savePassChapterI", 5), overrides them: SaveFolder keeps the later value for a key.
            return SaveFolder(new (string, object)[] { ("savePassChapterI", 6), ("isTeachEquipSecondGun", 1) }.Concat(values).ToArray());
        }

        /// <summary>
        /// Reads an integer pref from the dump after the first `&gt; prefs` line and fails the test
        /// if the key is missing; a test with two dumps passes a later slice of the output to reach
        /// the second one.
        /// </summary>
        static int Pref(string output, string key)
        {
            // Multiline anchors match a whole "key = value" line, so asking for gunClipNum1 never
            // picks up a gunClipNum10 line.
            Match m = Regex.Match(After(output, "prefs"), "^" + key + " = (-?\\d+)$", RegexOptions.Multiline);
            Assert.True(m.Success, key + " is saved");
            return int.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// Sums the saved card counts of the given guns; each key must be in the dump or Pref
        /// fails.
        /// </summary>
        static int CardsOf(string output, int[] guns)
        {
            return guns.Sum(g => Pref(output, "gunClipNum" + g));
        }

        [Fact]
        public void TheSecondTabListsOwnedGunsFirstAndEquipPutsTheSelectedGunInTheRolesSlot()
        {
            // Main tab listing, then the second tab, then three guns tapped 9 frames apart, the
            // name shown, equip pressed and the panel dumped.
            string output = GameRun.Play(Guns + "show GunsRectTran\nclick gun2Btn\nseconds 1\nshow GunsRectTran\n"
                + "click Gun13/GunBtnsChild(Clone)\nframes 9\nclick Gun17/GunBtnsChild(Clone)\nframes 9\n"
                + "click Gun6/GunBtnsChild(Clone)\nseconds 1\nshow PanelGun/GunName\nclick equipBtn\nframes 1\nshow PanelGun\nprefs\nquit\n",
                Save(("gun6have", 1)));

            // The main tab shows main guns only (GunMain 1), the second tab secondary ones (GunMain 2) with the owned gun 6 first.
            string main = Between(output, "show GunsRectTran", "click gun2Btn");
            // The newline, two-space indent and closing newline match a child line holding exactly
            // that name.
            Assert.Contains("\n  Gun0\n", main);
            Assert.DoesNotContain("\n  Gun6\n", main);
            // Between stops at the next `> click Gun13...` line, so only the second tab's listing
            // is checked.
            string second = Between(output, "click gun2Btn", "click Gun13/GunBtnsChild(Clone)");
            Assert.DoesNotContain("\n  Gun0\n", second);
            Assert.True(second.IndexOf("\n  Gun6\n", StringComparison.Ordinal) < second.IndexOf("\n  Gun2\n", StringComparison.Ordinal), "owned gun 6 sorts before gun 2");
            // Three guns tapped 0.3 s apart, while both pictures still move: the pane, and equip, follow the last one.
            Assert.Contains("GunName [Text] \"Hand Cannon\"", After(output, "show PanelGun/GunName"));
            // After matches the whole `> show PanelGun` line, so the earlier `show
            // PanelGun/GunName` command is skipped.
            string panel = After(output, "show PanelGun");
            Assert.Contains("\n  equiped\n", panel);
            // Cut at `> prefs` so only the panel dump is searched for the button, not the saved
            // prefs that follow.
            Assert.DoesNotContain("equipBtn", panel.Substring(0, panel.IndexOf("> prefs", StringComparison.Ordinal)));
            // Gun 6 went to the second slot while the first slot kept gun 0.
            Assert.Equal(6, Pref(output, "play0Gun1"));
            Assert.Equal(0, Pref(output, "play0Gun0"));
            Assert.Equal(1, Pref(output, "gun6use"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheSecondTabStaysShutBeforeChapterSix()
        {
            // Chapter 5 here overrides the save's default chapter 6.
            string output = GameRun.Play(Guns + "click gun2Btn\nframes 2\nshow PanelSendMessage\nshow GunsRectTran\nquit\n",
                Save(("savePassChapterI", 5)));

            // The tap only brings up the message; the main tab's list stays.
            Assert.Contains("sendmessageText [Text] \"Coming soon\"", After(output, "show PanelSendMessage"));
            Assert.Contains("\n  Gun0\n", After(output, "show GunsRectTran"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ComposePaysGoldAndCardsAndOwnsTheGunWhenTheMakingTimeHasRunOut()
        {
            // Kept so the second run below continues from this save.
            string folder = Save(("gunClipNum0", 10), ("Item0Num", 1000));
            string first = GameRun.Play(Guns + "click exchangeBtn\nseconds 1\nshow gunMaskImg\nprefs\nquit\n", folder);

            // One second into a one-minute making time, the countdown reads 00:5x.
            Assert.Matches("madeTimeText \\[Text\\] \"00:5\\d\"", After(first, "show gunMaskImg"));
            // Gold 1000 to 500 and cards 10 to 0: compose took 500 gold and all ten cards.
            Assert.Equal(500, Pref(first, "Item0Num"));
            Assert.Equal(0, Pref(first, "gunClipNum0"));
            // 0 while the gun is being made; the other tests read 1 once it is done or nothing
            // started.
            Assert.Equal(0, Pref(first, "madeState0"));
            Assert.Equal(0, Pref(first, "gun0have"));
            Assert.DoesNotContain("exception:", first);

            // The pistol takes 1 minute to make (GunSheet madeTime, in minutes of real time): move its start back.
            string file = Path.Combine(folder, "playerprefs.json");
            // The saved start time is a string of ticks; parsed, moved back one minute and one
            // second, and written back as a string, the second run finds the making time over.
            JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
            prefs["madeTimeStr0"]["v"] = (long.Parse((string)prefs["madeTimeStr0"]["v"]) - TimeSpan.TicksPerMinute - TimeSpan.TicksPerSecond).ToString();
            File.WriteAllText(file, prefs.ToJsonString());

            // Same folder, so this run starts with the finished gun waiting to be shown.
            string second = GameRun.Play(Guns + "show ShowGun\nshow PanelGun/equipBtn\nprefs\nquit\n", folder);

            Assert.Contains("ShowGun [GunShowEffect]", After(second, "show ShowGun"));
            Assert.Contains("equipBtn [", After(second, "show PanelGun/equipBtn"));
            Assert.Equal(1, Pref(second, "gun0have"));
            Assert.Equal(1, Pref(second, "madeState0"));
            Assert.DoesNotContain("exception:", second);
        }

        [Fact]
        public void UpgradePaysCardsAndGoldAndQuickMadeFinishesItForDiamonds()
        {
            string output = GameRun.Play(Guns + "click updateBtn\nseconds 1\nshow gunMaskImg\nclick quickMadeBtn\nseconds 2\nshow GunShowPanel\n"
                + "click GunShowPanel/Close\nseconds 1\nshow PanelGun/GunLV\nprefs\nquit\n",
                Save(("gun0have", 1), ("gunClipNum0", 15), ("Item0Num", 300), ("Item1Num", 20)));

            // Finishing now costs 20 diamonds, exactly what the save holds.
            Assert.Contains("quickPrice [Text] \"20\"", After(output, "show gunMaskImg"));
            string show = After(output, "show GunShowPanel");
            Assert.Contains("GunLevelTxt [Text] \"2\"", show);
            Assert.Contains("DamageTxt [Text] \"38\"", show);
            Assert.Contains("GunLV [Text] \"2\"", After(output, "show PanelGun/GunLV"));
            // Level 2 bought with all 15 cards and all 300 gold, and quick finishing used all 20
            // diamonds.
            Assert.Equal(2, Pref(output, "gun0LV"));
            Assert.Equal(0, Pref(output, "gunClipNum0"));
            Assert.Equal(0, Pref(output, "Item0Num"));
            Assert.Equal(0, Pref(output, "Item1Num"));
            Assert.Equal(1, Pref(output, "madeState0"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ComposeShortOfGoldOpensMoneyLackAndKeepsTheCards()
        {
            string output = GameRun.Play(Guns + "click exchangeBtn\nframes 2\nshow PanelMoneyLack\nprefs\nquit\n",
                Save(("gunClipNum0", 10), ("Item0Num", 100)));

            // Short of gold, cards and gold stay as saved and no making starts.
            Assert.Contains("PanelMoneyLack [PanelMoneyLack]", After(output, "show PanelMoneyLack"));
            Assert.Equal(10, Pref(output, "gunClipNum0"));
            Assert.Equal(100, Pref(output, "Item0Num"));
            Assert.Equal(1, Pref(output, "madeState0"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void BuyingAGunGoesToTheStoreWhichAnswersUnpaidSoNothingIsGrantedAndBuyingWorksAgain()
        {
            string output = GameRun.Play(Guns + "click Gun10/GunBtnsChild(Clone)\nseconds 1\nshow buyBtn\nclick buyBtn\nframes 2\nshow PanelSendMessage\n"
                + "click GunPack18/BuyBtn\nframes 2\nprefs\nquit\n", Save());

            // The gun's price comes from the store, and the buy reaches the store as product 110.
            Assert.Contains("buyPriceText [Text] \"4.99\"", After(output, "show buyBtn"));
            Assert.Contains("store: buy 110", After(output, "click buyBtn"));
            Assert.Contains("sendmessageText [Text] \"Purchase failed\"", After(output, "show PanelSendMessage"));
            // The ad button's label shows with the ad button alone.
            Assert.DoesNotContain("Watch an ad", Between(output, "show PanelSendMessage", "click GunPack18/BuyBtn"));
            // GunShopItem only asks the store while DataManager.isPaying is clear.
            Assert.Contains("store: buy 18", After(output, "click GunPack18/BuyBtn"));
            // The store reports failure, so neither gun nor its cards are saved as owned.
            Assert.Equal(0, Pref(output, "gun10have"));
            Assert.Equal(0, Pref(output, "gun16have"));
            Assert.Equal(0, Pref(output, "gunClipNum10"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void AnOnlineOfferBoughtFromRoleGunClipBtnPaysAndGrantsItsCards()
        {
            string output = GameRun.Play(Hub + "click RoleGunClipBtn\nseconds 1\nshow List\nclick List/OnlineGunClipChild(Clone)/BuyBtn#1\nframes 2\n"
                + "show List\nshow PanelGetSomething\nprefs\nquit\n", Save(("Item0Num", 5000), ("Item1Num", 500)));

            // At chapter 6 the offers come from the 1- and 2-star rows (LevelCondition up to 6), sold for gold.
            Match offer = Regex.Match(After(output, "show List"), "GunNameTxt \\[Text\\] \"([^\"]+)\"\\s+GunNumTxt \\[Text\\] \"X(\\d+)\"\\s+BuyBtn \\[[^\\]]+\\]\\s+MoneyTypeImg \\[Image\\]\\s+PriceTxt \\[Text\\] \"(\\d+)\"");
            // Groups: 1 the gun's name, 2 the card count, 3 the price.
            Assert.True(offer.Success, "the first offer shows its gun, card count and price");
            // The bought offer's gun id as saved with the offer.
            int id = Pref(output, "onlineGunClipId0GunID");
            int cards = int.Parse(offer.Groups[2].Value);
            // Gold drops by exactly the shown price, for example a price of 800 leaves 4200;
            // diamonds stay at 500.
            Assert.Equal(5000 - int.Parse(offer.Groups[3].Value), Pref(output, "Item0Num"));
            Assert.Equal(500, Pref(output, "Item1Num"));
            // The cards of the offer land on that gun's own count, which the save started without.
            Assert.Equal(cards, Pref(output, "gunClipNum" + id));
            Assert.Equal(1, Pref(output, "onlineGunClipId0IsHave"));
            Assert.Contains("IsGetImg [Image]", After(output, "click List/OnlineGunClipChild(Clone)/BuyBtn#1"));
            Assert.Contains("UIGunAwardItem(Clone)", After(output, "show PanelGetSomething"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void OffersRefreshFor100DiamondsOrAfterAnAdAndShortDiamondsOpenMoneyLack()
        {
            // A diamond refresh, an ad refresh, a second diamond refresh that cannot be paid, then
            // the panel closed.
            string output = GameRun.Play(Hub + "click RoleGunClipBtn\nseconds 1\nclick DiamondBtn\nframes 2\nclick ADRefreshBtn\nframes 3\n"
                + "click DiamondBtn\nframes 2\nshow PanelMoneyLack\nclick PanelOnlineGunClip/Content/Close\nseconds 1\nshow UIRoot\nprefs\nquit\n",
                Save(("Item1Num", 150)));

            Assert.Contains("ad: ", After(output, "click ADRefreshBtn"));
            // 150 minus one refresh of 100 leaves 50; the second diamond refresh, at 50 < 100,
            // opens MoneyLack instead.
            Assert.Equal(50, Pref(output, "Item1Num"));
            // The ad refresh is counted apart from diamond refreshes.
            Assert.Equal(1, Pref(output, "ADLookNumRefreshGunClip"));
            // Each refresh draws again from OnlineGunConfig (the special near-full draw is counted per day).
            Assert.Equal(2, Pref(output, "OnlineGCSpChoiceNum"));
            Assert.Contains("PanelMoneyLack [PanelMoneyLack]", After(output, "show PanelMoneyLack"));
            // After Close the offer panel is no longer among the active objects.
            Assert.DoesNotContain("PanelOnlineGunClip", After(output, "show UIRoot"));
            Assert.DoesNotContain("exception:", output);
        }

        // GameManager's 10-minute offer clock runs on the wall clock from boot (OnlineGunTime, kept in memory): moved back
        // 10 minutes after boot, the next frame draws new offers from OnlineGunConfig, saves them and restarts the countdown.
        [Fact]
        public void TenMinutesAfterBootTheOffersRefreshByThemselves() { Isolated(typeof(GunsTests), nameof(TenMinuteRefresh)); }

        /// <summary>
        /// Runs in its own load context, so GameManager's statics and its offer clock start fresh
        /// at Boot.
        /// </summary>
        static void TenMinuteRefresh()
        {
            // The writer keeps gathering output, read once at the end.
            var output = Boot(Save());
            Execute(Hub + "prefs");
            // Ten minutes and a second back puts the refresh time in the past, so the next frame
            // refreshes.
            GameManager.instance.OnlineGunTime -= 10 * TimeSpan.TicksPerMinute + TimeSpan.TicksPerSecond;
            Execute("frames 2\nshow RoleGunClipBtn/CDTimeTxt\nprefs");

            string text = output.ToString();
            // The first dump comes before the clock is moved; the slice from `> frames 2` on holds
            // the second.
            Assert.Equal(0, Pref(text, "OnlineGCSpChoiceNum"));
            string after = After(text, "frames 2");
            Assert.Equal(1, Pref(after, "OnlineGCSpChoiceNum"));
            // The countdown restarted: a frame later it reads 09:5x.
            Assert.Matches("CDTimeTxt \\[Text\\] \"09:5\\d\"", after);
            Assert.True(GameManager.instance.RefreshGunClipFlag);
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        // At chapter 2 the offers are drawn from the five 1-star rows (LevelCondition -1), each of the same weight: each of
        // them comes up in forty refreshes.
        [Fact]
        public void EveryOfferOfThePoolComesUpInTheDraws() { Isolated(typeof(GunsTests), nameof(EveryOfferDrawn)); }

        /// <summary>
        /// Draws are counted straight from the saved offers, skipping the panel.
        /// </summary>
        static void EveryOfferDrawn()
        {
            // Chapter 2 overrides the default 6, limiting the pool to the 1-star rows.
            Boot(Save(("savePassChapterI", 2)));
            Execute(Hub);
            var drawn = new System.Collections.Generic.HashSet<int>();
            // Forty refreshes, adding the pool id of every offer saved by each into one set.
            for (int i = 0; i < 40; i++)
            {
                DataManager.Instance.RefreshOnlineGunClipData();
                foreach (onlineGunClipInfo offer in PlayerPrefsExtend.Instance().onlineGunClipId) drawn.Add(offer.GunJokpotID);
            }
            // The set must be exactly 0..4: every row came up and no id outside them did.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, drawn.OrderBy(id => id));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        [Fact]
        public void TheJackpotSellsCardsOfItsStarForDiamondsThenWaits24HoursSavedPerPool()
        {
            // Reused by both runs, so the jackpot's wait must survive a restart.
            string folder = Save(("Item1Num", 150));
            string first = GameRun.Play(Guns + "click Jackpot3/BuyBtn\nframes 2\nshow Jackpot3\nshow PanelGetSomething\nprefs\nquit\n", folder);

            int[] threeStar = { 11, 12, 13, 14, 15, 16, 19, 20 };
            // 150 to 90: a 3-star draw costs 60 diamonds.
            Assert.Equal(90, Pref(first, "Item1Num"));
            // Ten cards in all among the 3-star guns, none to the guns of the other list.
            Assert.Equal(10, CardsOf(first, threeStar));
            Assert.Equal(0, CardsOf(first, new[] { 10, 21, 22, 23, 24, 25, 26, 28 }));
            Assert.Contains("UIGunAwardItem(Clone)", After(first, "show PanelGetSomething"));
            string pool = After(first, "show Jackpot3");
            // Just bought, the pool's wait reads 23:59:5x.
            Assert.Matches("CDTime \\[Text\\] \"23:59:5\\d\"", pool);
            // Cut at the next show, so only Jackpot3's own dump is checked for the button.
            Assert.DoesNotContain("BuyBtn", pool.Substring(0, pool.IndexOf("> show PanelGetSomething", StringComparison.Ordinal)));
            Assert.DoesNotContain("exception:", first);

            // Second run on the same folder, asking to buy again.
            string second = GameRun.Play(Guns + "show Jackpots\nclick Jackpot3/BuyBtn\nprefs\nquit\n", folder);

            string pools = After(second, "show Jackpots");
            // Jackpot3 still waits after the restart while Jackpot4 keeps its button: the wait is
            // per pool.
            Assert.DoesNotMatch("Jackpot3 \\[GunClipJackpot\\]\\s+BuyBtn", pools);
            Assert.Matches("Jackpot4 \\[GunClipJackpot\\]\\s+BuyBtn", pools);
            // With its button hidden the tap finds nothing, and diamonds stay at 90.
            Assert.Contains("error: no active object 'Jackpot3/BuyBtn'", second);
            Assert.Equal(90, Pref(second, "Item1Num"));
            Assert.DoesNotContain("exception:", second);
        }
    }
}
