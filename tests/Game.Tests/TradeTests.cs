/*
 * Drives saved games through scripted command strings (method calls on named scene objects, drags
 * and drops, waits, typed text) and checks the trade features: filling and shipping orders, market
 * price displays and the weekly ledger, and making, restocking, editing, pausing and removing
 * store products. Each test loads a save with SavedGame.Load, chains commands with Do, expects
 * some to be rejected with Refused, and reads game state back through Int, Float, Bool, Text, Obj
 * and Get. The constants and helpers only build path and command strings.
 */
using System.Linq;
using ChartUtil;
using ChartUtil.Demo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TradeTests
    {
        /// <summary>
        /// Paths nest by prefix: Make and Edit sit under Store, Details and Selector under those,
        /// so moving a panel means changing only its parent constant. Area takes an index appended,
        /// as in Area + 4.
        /// </summary>
        const string GM = SavedGame.GM, Area = SavedGame.Area, Drop = SavedGame.Drop, Orders = GM + "ordersPanel/",
            Sales = GM + "panelRoot/salesPanel/", Store = GM + "storePanel/", Make = Store + "createPanel/", Edit = Store + "editPanel/",
            Details = Make + "createSaveDetails/", Selector = Edit + "editSelector/", Add = Edit + "editCompare/_editPanelCompareButton";
        /// <summary>
        /// One day's advance: press day progress, wait, skip, dismiss the overtime panel, wait. A
        /// test splits it with Take(2) and Skip(2) to read money between the two halves.
        /// </summary>
        static readonly string[] NextDay = { "call GameManager/_topBarMiddlePanel/dayProgressButton Button onClick", "wait 10", "call GameManager/_topBarMiddlePanel/skipButton Button onClick",
            "call GameManager/overtimePanel/_skipTrash Button onClick", "wait 2" };
        static string[] Drag(string from, string onto) { return SavedGame.Drag(from, onto); }
        /// <summary>
        /// OnOrder(3) gives Orders + "orders/order3 OrderButton DroppedOnOrderButton", the drop
        /// target command passed to Drag.
        /// </summary>
        static string OnOrder(int id) { return Orders + "orders/order" + id + " OrderButton DroppedOnOrderButton"; }
        static int Money(GameRun run) { return run.Int("GameState", "globals", "money"); }
        static string Click(string path) { return "call " + path + " Button onClick"; }

        [Fact]
        public void OrdersFilledFromTheStoragesArePaidAtMarketPricesWhenShipped()
        {
            using var run = SavedGame.Load(1);
            // The OrderButton of every child under the orders container, in hierarchy order; the
            // loop below fills them in that order.
            var orders = run.Obj(Orders + "orders").transform.Cast<Transform>().Select(t => t.GetComponent<OrderButton>()).ToList();
            Assert.InRange(orders.Count, 2, 3);
            // A drop from area 0 onto order 1 must raise the warning text keyed UI_346.
            run.Do(Drag(Area + 0, OnOrder(1))).Do(Drop);
            Assert.Equal(SavedGame.UI(run, "UI_346"), SavedGame.Warning(run));
            // teaType % 4 + 1 always differs from teaType for types 1 to 4 (2 gives area 3, 4
            // gives area 1), so this drops a tea that doesn't match the order and gets UI_345 with
            // no tick.
            run.Do(Drag(Area + (orders[0].teaType % 4 + 1), OnOrder(1))).Do(Drop);
            Assert.Equal(SavedGame.UI(run, "UI_345"), SavedGame.Warning(run));
            Assert.False(run.Obj(Orders + "orders/order1/tick").activeSelf);

            int money = Money(run), total = 0;
            // Per-kg prices indexed by teaType - 1: an order of 10 kg of type 3 must show 10 * 175
            // = 1750, as "$ 1750.00".
            var perKg = new[] { 150, 120, 175, 120 };
            foreach (var order in orders)
            {
                // Delivery stays disabled while any order is unfilled, checked before each fill.
                Assert.False(run.Get<Button>(Orders + "deliveryButton").interactable);
                // Holding area n draws on leafCollection n + 1, so area 2 maps to leafCollection3;
                // the stock before the drop is kept so the check below can require a fall of at
                // least the ordered kilograms.
                float kgs = run.Float("LeafProperties", "leafCollection" + (order.teaType + 1), "kgs");
                run.Do(Drag(Area + order.teaType, OnOrder(order.ID))).Do(Drop);
                total += order.kgs * perKg[order.teaType - 1];
                Assert.Equal($"$ {order.kgs * perKg[order.teaType - 1]}.00", run.Text(Orders + "orders/order" + order.ID + "/price"));
                Assert.True(run.Obj(Orders + "orders/order" + order.ID + "/tick").activeSelf);
                Assert.True(run.Float("LeafProperties", "leafCollection" + (order.teaType + 1), "kgs") <= kgs - order.kgs);
            }
            Assert.Equal($"$ {total}.00", run.Text(Orders + "orderTotal"));
            // Filling orders pays nothing; money moves only when the delivery button is pressed.
            Assert.Equal(money, Money(run));
            run.Do($"call {Orders}deliveryButton Button onClick");
            Assert.Equal(money + total, Money(run));
            // After shipping, orderNo reads 2, the list is empty and the total resets to "$0.00",
            // which has no space, unlike the "$ 1750.00" format above.
            Assert.Equal(2, run.Int("GameState", "globals", "orderNo"));
            Assert.Equal(0, run.Obj(Orders + "orders").transform.childCount);
            Assert.Equal("$0.00", run.Text(Orders + "orderTotal"));
            Assert.False(run.Get<Button>(Orders + "deliveryButton").interactable);
            run.Clean();
        }

        [Fact]
        public void TheMarketPricesABatchByTheMonthAndTheLedgerBooksTheWeek()
        {
            using var run = SavedGame.Load(1, 5);
            // Price reads one grade's per-kg price for a month from the Sales database.
            float Price(int month, string grade) => run.Float("Sales", "month" + month, grade);
            // The labels show month 5, with index 0 paired with grade A and index 4 with grade E.
            Assert.Equal($"$ {Price(5, "blackA")}/Kg", run.Text(Sales + "bprice0"));
            Assert.Equal($"$ {Price(5, "whiteE")}/Kg", run.Text(Sales + "wprice4"));
            // The oolong chart's third series holds grade C's price for months 1 to 12 in order.
            Assert.Equal(Enumerable.Range(1, 12).Select(m => Price(m, "oolongC")),
                run.Get<Chart>(Sales + "teaPricesOolong").chartData.series[2].data.Select(d => d.value));

            // Storing area 0 in storage A and selecting it opens buyPanel0 only; storage B then
            // opens buyPanel1.
            run.Do(Drag(Area + 0, SavedGame.On(SavedGame.Storage + "A"))).Do(Drop, $"call {SavedGame.Storage}A HoldingAreaSelectButton HoldingAreaButton");
            Assert.True(run.Obj(Sales + "buyPanel0").activeSelf);
            Assert.False(run.Obj(Sales + "buyPanel1").activeSelf);
            run.Do(Drag(Area + 4, SavedGame.On(SavedGame.Storage + "B"))).Do(Drop, $"call {SavedGame.Storage}B HoldingAreaSelectButton HoldingAreaButton");
            Assert.True(run.Obj(Sales + "buyPanel1").activeSelf);
            // The shown market price is 20 kg times the rounded month 5 blackD price: a price of
            // 12.6 rounds to 13 and reads "Market Price\n$260".
            Assert.Equal(new[] { "Black", "20 kg", "Market Price\n$" + 20 * Mathf.Round(Price(5, "blackD")), "4" },
                new[] { "teaType", "teakgs", "teaprice", "teaQuality" }.Select(t => run.Text(Sales + t)));

            foreach (var order in run.Obj(Orders + "orders").transform.Cast<Transform>().Select(t => t.GetComponent<OrderButton>()).ToList())
                run.Do(Drag(Area + order.teaType, OnOrder(order.ID))).Do(Drop);
            // Whole dollars of the total: "$ 1750.00" trims to "1750.00" and splits to "1750".
            int income = int.Parse(run.Text(Orders + "orderTotal").Trim('$', ' ').Split('.')[0]);
            run.Do($"call {Orders}deliveryButton Button onClick").Do(NextDay);
            Assert.True(run.Bool("MonthlySales", "week17", "entry"));
            Assert.False(run.Bool("MonthlySales", "week18", "entry"));
            Assert.Equal(income, run.Int("MonthlySales", "week17", "income"));
            var ledger = run.Get<Chart>(Sales + "monthlyChart").chartData.series;
            // Index 16 is week 17, counting from zero; series 0 carries income and series 3 the
            // week total, and week 18's point stays hidden.
            Assert.Equal(income, ledger[0].data[16].value);
            Assert.Equal(run.Int("MonthlySales", "week17", "total"), ledger[3].data[16].value);
            Assert.True(ledger[0].data[16].show);
            Assert.False(ledger[0].data[17].show);
            run.Clean();
        }

        [Fact]
        public void AStoreProductIsMadeFromABatchAndSellsEachDayAtItsPrice()
        {
            using var run = SavedGame.Load(3);
            // Going back from product creation is refused until the tea house is opened; after
            // that, selecting area 4 starts a product from that batch.
            run.Refused(Click(Make + "createSelect/backButton")).Do(Click(GM + "teaHouseOpened"), $"call {Area}4 HoldingAreaSelectButton HoldingAreaButton");
            // While creation is under way, neither day progress nor finalizing is accepted.
            run.Refused(NextDay[0]).Refused(Click(Details + "_createFinalizeButton"));
            Assert.Equal("Black Tea", run.Text(Make + "createStartBranding/_createStartBranding_leafType"));
            run.Do(Click(Make + "createStartBranding/brandButton"), $"type {Details}_productNameT Assam Gold");
            // Two price rises give a price of 132 and a "10 %" multiplier, stored below as
            // priceMod 1.1.
            run.Do(Click(Details + "priceUpButton"), Click(Details + "priceUpButton"), Click(Details + "nextPackButton"));
            Assert.Equal(new[] { "Assam Gold", "132", "10 %" }, new[] { "_teaName", "_productPriceT", "priceMultiplierText" }.Select(t => run.Text(Details + t)));
            // Adding is refused until the product is finalized.
            run.Refused(Click(Make + "createFinalize/addButton")).Do(Click(Details + "_createFinalizeButton"), Click(Make + "createFinalize/addButton"), Click(Store + "closeButton"));
            Assert.Equal(new[] { "Assam Gold", "20 kg", "$132" }, new[] { "name", "kgs", "price/priceValue" }.Select(t => run.Text(Store + "store0/" + t)));
            Assert.Equal(1, run.Get<CanvasGroup>(Store + "store0/bottle2").alpha);
            // UI slot store0 is stored as store1: status 1, the whole 20 kg, packing 2, which
            // matches the visible bottle2.
            Assert.Equal((1, 20f, 2), (run.Int("StoreBank", "store1", "status"), run.Float("StoreBank", "store1", "kgs"), run.Int("StoreBank", "store1", "packing")));
            Assert.Equal(1.1f, run.Float("StoreBank", "store1", "priceMod"), 3);
            // The batch's collection, leafCollection5 for area 4, is used up and the area shows 0
            // kg.
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection5"));
            Assert.Equal("0 kg", SavedGame.Kgs(run, Area + 4));

            // Money is read after progress but before the skip, so the day's sales are credited in
            // the second half.
            run.Do(NextDay.Take(2).ToArray());
            int money = Money(run);
            run.Do(NextDay.Skip(2).ToArray());
            // Expected kilograms sold: 3 * (1/1.1)^3 ≈ 2.254 times 0.1 + 4 * (1 - 0.894) ≈ 0.522,
            // about 1.177 kg, so income is (int)(1.177 * 132) = 155.
            float sold = 3 * Mathf.Pow(1 / 1.1f, 3) * (0.1f + 4 * (1 - Mathf.Sqrt(0.8f)));
            Assert.Equal(sold, run.Float("StoreBank", "store1", "kgsSold"), 2);
            Assert.Equal(20 - sold, run.Float("StoreBank", "store1", "kgs"), 3);
            Assert.Equal(money + (int)(sold * 132), Money(run));
            // With the numbers above, the text reads "Yesterday's sales =155 /-".
            Assert.Equal($"Yesterday's sales ={(int)(sold * 132)} /-", run.Text(Store + "yesterDaySales"));
            run.Clean();
        }

        [Fact]
        public void AStoreProductTakesOnlyMatchingStockAndCanBeEditedPausedAndRemoved()
        {
            using var run = SavedGame.Load(3);
            // Branding is refused with area 0 selected; area 4 is then accepted.
            run.Do(Click(GM + "teaHouseOpened"), $"call {Area}0 HoldingAreaSelectButton HoldingAreaButton").Refused(Click(Make + "createStartBranding/brandButton"));
            run.Do($"call {Area}4 HoldingAreaSelectButton HoldingAreaButton", Click(Make + "createStartBranding/brandButton"), $"type {Details}_productNameT Assam Gold");
            // After 21 price cuts finalizing is refused; 21 rises bring the price back to where it
            // is accepted.
            run.Do(Enumerable.Repeat(Click(Details + "priceDnButton"), 21).ToArray()).Refused(Click(Details + "_createFinalizeButton"));
            run.Do(Enumerable.Repeat(Click(Details + "priceUpButton"), 21).ToArray()).Do(Click(Details + "_createFinalizeButton"), Click(Make + "createFinalize/addButton"));

            // With add stock open and nothing chosen, both adding and editing are refused.
            run.Do(Click(Store + "store0"), Click(Selector + "addStockButton")).Refused(Click(Add)).Refused(Click(Selector + "editButton"));
            // Area 2's batch is refused with the text keyed UI_422.
            run.Do($"call {Area}2 HoldingAreaSelectButton HoldingAreaButton").Refused(Click(Add));
            Assert.Equal(SavedGame.UI(run, "UI_422"), run.Text(Edit + "editCompare/_editPanelCompareWarning"));
            // Area 5 is accepted after hovering store1; stock reaches 26 kg in store1, store2
            // stays empty, and leafCollection6 is used up.
            run.Do($"call {Area}5 HoldingAreaSelectButton HoldingAreaButton", $"call {Store}store1 storeButton StoreHoverIn", Click(Add));
            Assert.Equal(26, run.Float("StoreBank", "store1", "kgs"));
            Assert.Equal("26 kg", run.Text(Store + "store0/kgs"));
            Assert.Equal(0, run.Float("StoreBank", "store2", "kgs"));
            Assert.False(run.Db("LeafProperties").EntryExists("LeafProperties", "leafCollection6"));

            // Pausing is refused while a rename is unsaved; it is accepted after saving.
            run.Do(Click(Selector + "editButton"), $"type {Edit}editSaveChanges/_changeName Nilgiri Dusk").Refused(Click(Selector + "pauseResumeButton"));
            run.Do(Click(Edit + "editSaveChanges/saveButton"), Click(Selector + "pauseResumeButton"), Click(Store + "closeButton"));
            Assert.Equal("Nilgiri Dusk", run.Text(Store + "store0/name"));
            Assert.Equal(1, run.Get<CanvasGroup>(Store + "store0/paused").alpha);
            run.Do(NextDay);
            // A paused product sells nothing over a day and keeps its 26 kg.
            Assert.Equal(0, run.Float("StoreBank", "store1", "kgsSold"));
            Assert.Equal(26, run.Float("StoreBank", "store1", "kgs"));
            // While the remove warning is up, add stock is refused; keep dismisses it, and remove
            // then confirm sets status 0 and blanks the name.
            run.Do(Click(GM + "teaHouseOpened"), Click(Selector + "removeButton")).Refused(Click(Selector + "addStockButton"));
            run.Do(Click(Edit + "editWarning/keepButton"), Click(Selector + "removeButton"), Click(Edit + "editWarning/removeButton"));
            Assert.Equal(0, run.Int("StoreBank", "store1", "status"));
            Assert.Equal("", run.Text(Store + "store0/name"));
            run.Clean();
        }
    }
}
