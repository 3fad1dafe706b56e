/*
 * Drives the game through command scripts (clicks, waits, show, prefs) run against a prepared
 * save. Each test then checks the printed UI tree, the analytics, store and log lines, and the
 * final PlayerPrefs. The areas covered are opening and buying boxes, shop tabs, diamond and cash
 * purchases, VIP, and restricted daily items. Most tests hand GameRun.Play a whole script ending
 * in quit. PaidCashItems instead boots first and runs its commands in steps, so it can switch the
 * store to paid between them. Scripts start from the Hub or Box prefix, and saves come from Save.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // B3 boxes, C1 shop, C2 not-enough-money, C3 VIP, E4 reward panels, E5 message panel: reached from the hub (PanelRoleSelect),
    // its bottom bar (boxBtn) and top bar (shopBtn).
    public class ShopTests
    {
        /// <summary>
        /// Hub waits 5 s, clicks startBtn and waits 2 s, so the commands after it start on the hub.
        /// Box adds opening the box panel and a 1 s wait.
        /// </summary>
        const string Hub = "seconds 5\nclick startBtn\nseconds 2\n";
        const string Box = Hub + "click boxBtn\nseconds 1\n";

        // A returning player's save (past chapter 3, so no box guide step, unless savePassChapterI is given) plus the given PlayerPrefs, under the keys
        // the game writes (ItemManager's "Item<id>Num": 0 gold, 1 diamonds, 3 grenades, 11/12/13 green/red/gold boxes, 14 VIP).
        static string Save(params (string key, object value)[] values)
        {
            // The default chapter entry is placed ahead of the caller's entries, so a test giving
            // its own savePassChapterI (1 or 4 below) lists it after the default.
            return SaveFolder(values.Prepend(("savePassChapterI", 3)).ToArray());
        }

        /// <summary>
        /// Adds up every "gunClipNum&lt;n&gt; = &lt;count&gt;" line in a prefs dump. For example,
        /// gunClipNum0 = 2 and gunClipNum4 = 1 give 3, and no such keys give 0.
        /// </summary>
        static int GunCards(string prefs)
        {
            return Regex.Matches(prefs, "gunClipNum\\d+ = (\\d+)").Sum(m => int.Parse(m.Groups[1].Value));
        }

        [Fact]
        public void OwnedBoxesOpenAfterTheOpenClipUseThemUpAndShowTheRewardsUntilExit()
        {
            // The save owns 2 green boxes and 1 gold box. The script opens the green ones and
            // exits the rewards, then checks the gold box once 1 s into its clip and again 3 s
            // later.
            string output = GameRun.Play(Box + "click openBox1\nseconds 4\nshow PanelGetSomething\nclick PanelGetSomething/ExitBtn\nseconds 1\nshow UIRoot\n"
                + "click openBox3\nseconds 1\nshow\nseconds 3\nshow PanelGetSomething/UIAwardPanel\nprefs\nquit\n",
                Save(("Item11Num", 2), ("Item13Num", 1)));

            // UI(Gun)? accepts either award item kind, so the check only needs at least one reward
            // listed in awardList.
            Assert.Matches("awardList \\[HorizontalLayoutGroup\\]\\s+UI(Gun)?AwardItem\\(Clone\\) \\[UIAwardItem\\]", Between(output, "show PanelGetSomething", "click PanelGetSomething/ExitBtn"));
            // The exit button must have removed the reward panel before the gold box is opened.
            Assert.DoesNotContain("PanelGetSomething", Between(output, "show UIRoot", "click openBox3"));
            // The gold box's rewards come only once the 2.5 s Open clip has played.
            Assert.DoesNotContain("PanelGetSomething", Between(output, "show", "seconds 3"));
            Assert.Contains("UIGunAwardItem(Clone) [UIAwardItem]", After(output, "show PanelGetSomething/UIAwardPanel"));
            string prefs = After(output, "prefs");
            // A single openBox1 click took the count from 2 to 0, so every owned box of that kind
            // opens at once.
            Assert.Contains("Item11Num = 0", prefs);
            Assert.Contains("Item13Num = 0", prefs);
            // A gold box gives 2 or 3 gun cards (green boxes give none unless every monster card is owned: count from 2 to 3+2).
            Assert.InRange(GunCards(prefs), 2, 5);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void BoxesPickedBeyondThoseOwnedCostTheirPriceInDiamondsEachAndAllAreUsedUp()
        {
            // 1 red box owned (price 50): the picker goes 1 -> 3 (100 diamonds shown) -> 2 (50), and opening 2 pays 50.
            string output = GameRun.Play(Box + "click boxchild1/Btns/AddButton\nclick boxchild1/Btns/AddButton\nshow boxchild1\nclick boxchild1/Btns/ReduceButton\n"
                + "show boxchild1/DiamondTxt\nclick openBox2\nseconds 4\nshow PanelGetSomething\nprefs\nquit\n", Save(("Item1Num", 120), ("Item12Num", 1)));

            // This slice follows the show taken after two AddButton clicks, so the picker reads 3
            // boxes. With 1 owned, 2 of them are paid at 50 each, which shows 100.
            string picked = After(output, "show boxchild1");
            Assert.Contains("OpenBoxNumTxt [Text] \"3\"", picked);
            Assert.Contains("DiamondTxt [Text] \"100\"", picked);
            // One ReduceButton click brings the picker to 2, leaving a single box to pay for: 50.
            Assert.Contains("DiamondTxt [Text] \"50\"", After(output, "show boxchild1/DiamondTxt"));
            Assert.Contains("analytics: consume True 50 1 12 13", output);
            Assert.Contains("analytics: consume True 2 12 12 0", output);
            Assert.Matches("UI(Gun)?AwardItem\\(Clone\\) \\[UIAwardItem", After(output, "show PanelGetSomething"));
            // Opening used both the owned red box and the bought one.
            Assert.Contains("Item12Num = 0", After(output, "prefs"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TooFewDiamondsForABoxOpensMoneyLackWithTheDiamondPacksAndMoreGoesToTheShop()
        {
            // The save holds 99 diamonds and no gold boxes, so opening one means buying it for
            // 100.
            string output = GameRun.Play(Box + "click openBox3\nseconds 4\nshow UIRoot\nclick More\nseconds 1\nshow\nprefs\nquit\n", Save(("Item1Num", 99)));

            string lack = Between(output, "show UIRoot", "click More");
            // The False consume line records the payment of 100 that could not be made.
            Assert.Contains("analytics: consume False 100 1 13 13", output);
            Assert.Contains("PanelMoneyLack [PanelMoneyLack]", lack);
            // The money-lack panel is checked to list ShopItem0 but not ShopItem5.
            Assert.Contains("ShopItem0 [ShopItem]", lack);
            Assert.DoesNotContain("ShopItem5 [ShopItem]", lack);
            Assert.DoesNotContain("PanelGetSomething", lack);
            string shop = Between(output, "show", "prefs");
            Assert.Contains("PanelShop [PanelShop]", shop);
            Assert.Contains("MoneyPage", shop);
            Assert.DoesNotContain("PanelBox", shop);
            Assert.DoesNotContain("PanelMoneyLack", shop);
            // A failed payment leaves the diamonds untouched, and no gold box key is ever written.
            Assert.Contains("Item1Num = 99", After(output, "prefs"));
            Assert.DoesNotContain("Item13Num", After(output, "prefs"));
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ShopTabsShowTheirPagesAndADiamondItemPaysAndGrantsItsItems()
        {
            string output = GameRun.Play(Hub + "click shopBtn\nseconds 1\nshow PanelShop\nclick GiftBtn\nshow PanelShop\nclick ShopItem8/btnBuy\nseconds 2\nshow PanelGetSomething\n"
                + "click PanelGetSomething/ExitBtn\nclick VipBtn\nshow PanelShop\nclick DaysGiftBagBtn\nshow PanelShop\nclick MoneyBtn\nshow PanelShop\nprefs\nquit\n", Save(("Item1Num", 50)));

            string[] pages = { "MoneyPage", "GiftBagPage", "VipPage", "DaysGiftBagPage" };
            // Splits the transcript at each "> show PanelShop" echo and drops the text before the
            // first one. That keeps one slice per tab shown, in script order: initial, GiftBtn,
            // VipBtn, DaysGiftBagBtn, MoneyBtn.
            string[] shows = Regex.Split(output, "> show PanelShop\n").Skip(1).Take(5).ToArray();
            // Each slice's expected page index into pages. MoneyBtn brings the first page back,
            // hence the trailing 0.
            int[] expected = { 0, 1, 2, 3, 0 };
            // In every slice, exactly the expected page name must appear as its own line indented
            // two spaces. For example, slice 2 shows VipPage and none of the other three.
            for (int i = 0; i < 5; i++)
                foreach (string page in pages)
                    Assert.Equal(page == pages[expected[i]], Regex.IsMatch(shows[i], "^  " + page + "$", RegexOptions.Multiline));
            // ShopItem8 costs 30 diamonds, so 50 leaves 20. It grants 5 grenades (Item3), shown as
            // X5.
            Assert.Contains("analytics: consume True 30 1 1008", output);
            Assert.Contains("awardNum [Text] \"X5\"", After(output, "show PanelGetSomething"));
            string prefs = After(output, "prefs");
            Assert.Contains("Item1Num = 20", prefs);
            Assert.Contains("Item3Num = 5", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void CashItemsAndVipGoToTheStoreAndGrantNothingWhenItAnswersUnpaid()
        {
            // Clicks a cash diamond pack (ShopItem0) and a VIP item (ShopItem16) while the store
            // answers unpaid by default.
            string output = GameRun.Play(Hub + "click shopBtn\nseconds 1\nclick ShopItem0/btnBuy\nseconds 1\nclick VipBtn\nclick ShopItem16/btnBuy\nseconds 1\nshow UIRoot\nprefs\nquit\n",
                Save(("Item1Num", 5)));

            Assert.Contains("store: buy 0", output);
            Assert.Contains("store: buy 16", output);
            // The failure log line must appear once for each of the two purchases.
            Assert.Equal(2, Regex.Matches(output, "log: 购买失败").Count);
            Assert.DoesNotContain("PanelGetSomething", After(output, "show UIRoot"));
            string prefs = After(output, "prefs");
            // Nothing was granted: the 5 diamonds stay, and neither gold box nor VIP keys appear.
            Assert.Contains("Item1Num = 5", prefs);
            Assert.DoesNotContain("Item13Num", prefs);
            Assert.DoesNotContain("Item14Num", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        // The store answering paid (only a test may set it, after boot): ShopItem's billing callback grants the items,
        // VIP through DataManager.GetVip, and counts a restricted item.
        [Fact]
        public void CashItemsAnsweredPaidGrantTheirItemsVipAndTheRestrictedCount() { Isolated(typeof(ShopTests), nameof(PaidCashItems)); }

        static void PaidCashItems()
        {
            // Boot returns the transcript collector that ToString reads later. Execute keeps
            // running commands on the same game, so the paid flag can be set once the shop is open
            // and before any purchase.
            var output = Boot(Save(("Item1Num", 5)));
            Execute(Hub + "click shopBtn\nseconds 1");
            GMGStore.SetPaidForTest(true);
            Execute("click ShopItem0/btnBuy\nseconds 2\nshow PanelGetSomething\nshow diamondNum\nclick PanelGetSomething/ExitBtn\nclick VipBtn\nclick ShopItem16/btnBuy\nframes 2\n"
                + "show ShopItem16\nclick DaysGiftBagBtn\nclick ShopItem15/btnBuy\nframes 2\nshow PanelShop/DaysGiftBagPage\nprefs");

            string text = output.ToString();
            Assert.Contains("UIAwardItem(Clone) [UIAwardItem]", Between(text, "show PanelGetSomething", "show diamondNum"));
            // The save started with 5 diamonds, so ShopItem0 added 100, making 105.
            Assert.Contains("diamondNum [Text] \"105\"", Between(text, "show diamondNum", "click PanelGetSomething/ExitBtn"));
            // Once the VIP item is bought, its buy button is no longer listed.
            Assert.DoesNotContain("btnBuy", Between(text, "show ShopItem16", "click DaysGiftBagBtn"));
            // The starter pack, being restricted, drops off its page right after purchase.
            Assert.DoesNotContain("ShopItem15", Between(text, "show PanelShop/DaysGiftBagPage", "prefs"));
            string prefs = After(text, "prefs");
            // 105 diamonds and the starter pack's 300 (ShopItem 15: 300 diamonds, 5000 gold, 5 grenades, 5 medicines).
            Assert.Contains("Item1Num = 405", prefs);
            Assert.Contains("Item13Num = 10", prefs);
            Assert.Contains("Item14Num = 1", prefs);
            Assert.Contains("gun10have = 1", prefs);
            Assert.Contains("RestrictedPurchaseNum15 = 1", prefs);
            // This checks the host's exception counter directly instead of searching the
            // transcript for "exception:".
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }

        // PanelSendMessage's AD mode (a story level cooling down) offers VIP to the player who has none: its VipBtn opens the shop's VIP page.
        [Fact]
        public void TheCoolingDownMessagesVipBtnOpensTheVipPage()
        {
            // The save has chapter 4 passed, play0LV at 2 and the last normal level passed just
            // now. That puts the chosen Chapter5 level on cooldown, so PanelSendMessage opens in
            // its AD mode.
            string output = GameRun.Play(Hub + "click StoryModel\nseconds 1\nclick Chapter5/LevelInfo(Clone)\nseconds 1\nshow PanelSendMessage\nclick PanelSendMessage/VipBtn\nseconds 1\n"
                + "show UIRoot\nquit\n", Save(("savePassChapterI", 4), ("play0LV", 2), ("lastPassNormalLevelTime", DateTimeOffset.Now.Ticks.ToString())));

            string message = Between(output, "show PanelSendMessage", "click PanelSendMessage/VipBtn");
            Assert.Contains("AdBtn [", message);
            Assert.Contains("VipBtn [", message);
            string root = After(output, "show UIRoot");
            Assert.Contains("PanelShop [PanelShop]", root);
            // VipPage must appear on its own line at four-space indent in the UIRoot dump.
            Assert.Matches("\n    VipPage\n", root);
            Assert.DoesNotContain("PanelSendMessage", root);
            Assert.DoesNotContain("PanelSelectLevel", root);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void ARestrictedItemBoughtUpStaysHiddenTheSameDayAndReturnsTheNextDay()
        {
            // The same script runs against two saves that differ only in NextDayTime.
            const string commands = Hub + "click shopBtn\nclick DaysGiftBagBtn\nshow PanelShop/DaysGiftBagPage\nprefs\nquit\n";
            // NextDayTime is an hour ahead, so it is still the same day: the count stays 1 and the
            // pack stays hidden.
            string sameDay = GameRun.Play(commands, Save(("RestrictedPurchaseNum15", 1), ("NextDayTime", DateTimeOffset.Now.AddHours(1).Ticks.ToString())));
            // NextDayTime passed an hour ago, so the count resets to 0 and the pack returns.
            string nextDay = GameRun.Play(commands, Save(("RestrictedPurchaseNum15", 1), ("NextDayTime", DateTimeOffset.Now.AddHours(-1).Ticks.ToString())));

            Assert.DoesNotContain("ShopItem15", After(sameDay, "show PanelShop/DaysGiftBagPage"));
            Assert.Contains("RestrictedPurchaseNum15 = 1", After(sameDay, "prefs"));
            Assert.Contains("ShopItem15 [ShopItem]", After(nextDay, "show PanelShop/DaysGiftBagPage"));
            Assert.Contains("RestrictedPurchaseNum15 = 0", After(nextDay, "prefs"));
            Assert.DoesNotContain("exception:", sameDay + nextDay);
        }

        [Fact]
        public void BuyingAGoldBoxForDiamondsFliesItInThroughPanelEffectGetBoxWhichThenCloses()
        {
            // 100 diamonds buy exactly one gold box at 100, leaving 0. The bare show right after
            // the click catches the flying effect, and 2 s later its panel must be gone.
            string output = GameRun.Play(Box + "click BuyTheBox/btnBuy\nshow\nseconds 2\nshow UIRoot\nshow boxchild2/BoxCountTxt\nprefs\nquit\n", Save(("Item1Num", 100)));

            string during = Between(output, "show", "seconds 2");
            Assert.Contains("PanelEffectGetBox [PanelEffectGetBox]", during);
            Assert.Contains("EffextGetBoxChild(Clone) [EffectGetBoxChild]", during);
            Assert.DoesNotContain("PanelEffectGetBox", Between(output, "show UIRoot", "show boxchild2"));
            // The count text uses a full-width colon, matched exactly as printed.
            Assert.Contains("BoxCountTxt [Text] \"Count：1\"", output);
            string prefs = After(output, "prefs");
            Assert.Contains("Item1Num = 0", prefs);
            Assert.Contains("Item13Num = 1", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheGuideAfterChapterOneGivesAFreeGoldBoxWhoseOpeningGivesTheFixedGunCardsAndUsesItUp()
        {
            // With only chapter 1 passed, the guide shows one gold box although the save has none.
            // Opening it must yield exactly 2 gun cards, both in gunClipNum0, and record
            // isTeachFirstOpenBox.
            string output = GameRun.Play(Hub + "click boxBtn\nseconds 1\nshow boxchild2/BoxCountTxt\nclick openBox3\nseconds 4\nclick PanelGetSomething/ExitBtn\nseconds 1\n"
                + "show boxchild2/BoxCountTxt\nprefs\nquit\n", Save(("savePassChapterI", 1)));

            Assert.Contains("BoxCountTxt [Text] \"Count：1\"", Between(output, "show boxchild2/BoxCountTxt", "click openBox3"));
            Assert.Contains("BoxCountTxt [Text] \"Count：0\"", Between(output, "show boxchild2/BoxCountTxt", "prefs"));
            string prefs = After(output, "prefs");
            Assert.Contains("Item13Num = 0", prefs);
            Assert.Contains("gunClipNum0 = 2", prefs);
            Assert.Equal(2, GunCards(prefs));
            Assert.Contains("isTeachFirstOpenBox = 1", prefs);
            Assert.DoesNotContain("exception:", output);
        }

        [Fact]
        public void TheOddsPopupBlocksOpeningUntilItIsClosed()
        {
            // The odds popup is opened before the first openBox1 click. That click must consume
            // nothing, and the same click works once RemindImgBtn closes the popup.
            string output = GameRun.Play(Box + "click RemindBtn\nseconds 1\nshow PanelBox/RemindImgBtn\nclick openBox1\nseconds 4\nclick RemindImgBtn\nseconds 1\nshow PanelBox\n"
                + "click openBox1\nseconds 4\nprefs\nquit\n", Save(("Item11Num", 1)));

            Assert.Contains("RemindImgBtn [Button", After(output, "show PanelBox/RemindImgBtn"));
            Assert.DoesNotContain("consume", Between(output, "show PanelBox/RemindImgBtn", "click RemindImgBtn"));
            // Opening the odds popup is reported as its own button analytics event.
            Assert.Contains("analytics: game_button PanelBoxRemind click", output);
            Assert.DoesNotContain("RemindImgBtn", Between(output, "show PanelBox", "click openBox1"));
            Assert.Contains("analytics: consume True 1 11 11 0", After(output, "click RemindImgBtn"));
            Assert.Contains("Item11Num = 0", After(output, "prefs"));
            Assert.DoesNotContain("exception:", output);
        }
    }
}
