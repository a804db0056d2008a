/*
 * Drives the Lua billing bindings against a stub store backend. The constructor registers two
 * priced products and sets the store to decline purchases. Each test calls the bindings through
 * Lua and checks either the returned values or the results that Lua records. Partway through, each
 * test switches ApprovePurchases on, so the declined path and the approved path are both seen in
 * one run.
 */
using UnityEngine.Purchasing;
using Xunit;

public class BillingTests : GameTest
{
    public BillingTests()
    {
        // Each product gets a price and a currency, and the bindings format them as currency then
        // number, for example "USD 2.5".
        StoreBackend.AddProduct("gem.small", 2.5m, "USD");
        StoreBackend.AddProduct("gem.big", 10m, "EUR");
        // Purchases start declined, so the first purchase in each test reports PaymentDeclined.
        StoreBackend.ApprovePurchases(false);
    }

    [Fact]
    public void VelrovoBillingSellsFromLuaOnlyWhatTheStoreApproves()
    {
        // The chunk returns ten values. Indices 0 to 6 are plain results. Index 7 is the error
        // message that select(2, ...) takes from a pcall of AddProduct with the wrong arguments.
        // Indices 8 and 9 are the status and message from assigning a number to the boolean
        // BillingInited.
        object[] r = Lua(@"VelrovoBilling.AddProduct('gem.small')
            VelrovoBilling.AddProduct('gem.big')
            local inited
            VelrovoBilling.Init('GooglePlay', 'key', false, function(ok) inited = ok end)
            return inited, VelrovoBilling.BillingInited, VelrovoBilling.GetProductPrice('gem.small'),
                VelrovoBilling.GetProductPriceNumber('gem.small'), VelrovoBilling.GetProductCurrencyCode('gem.big'),
                VelrovoBilling.GetProductPrice('none'), VelrovoBilling.GetProductPriceNumber('none'),
                select(2, pcall(VelrovoBilling.AddProduct, VelrovoBilling, 'x')), pcall(function() VelrovoBilling.BillingInited = 1 end)");
        // An unknown product id gives an empty price and 0. Lua numbers come back as double, hence
        // 2.5 and 0.0.
        Assert.Equal(new object[] { true, true, "USD 2.5", 2.5, "EUR", "", 0.0 }, r[..7]);
        Assert.Contains("no overload", (string)r[7]);
        Assert.Equal(false, r[8]);
        Assert.Contains("boolean expected, got number", (string)r[9]);
        // The callback packs ok and message into a table, which the chunk then unpacks. The
        // payload is passed as the Lua number 7.
        string buy = "local r VelrovoBilling.Purchase('gem.big', 7, function(ok, message) r = { ok, message } end) return table.unpack(r)";
        Assert.Equal(new object[] { false, "PaymentDeclined" }, Lua(buy));
        StoreBackend.ApprovePurchases(true);
        r = Lua(buy);
        Assert.Equal(true, r[0]);
        // An approved purchase reports a JSON receipt whose Payload holds the number as the string
        // "7".
        Assert.Contains("\"ProductId\":\"gem.big\",\"Payload\":\"7\"", (string)r[1]);
    }

    [Fact]
    public void MyIAPManagerReportsEachOutcomeToLua()
    {
        // The store marks gem.big as owned so that the later restore has an item to report.
        StoreBackend.MarkOwned("gem.big");
        // The price read before Init is 0.0 and the price read after Init is 2.5, so prices only
        // become available once the manager is initialised.
        object[] r = Lua(@"local m = MyIAPManager.GetInstance()
            m:AddProduct('gem.small')
            m:AddProduct('gem.big')
            local before = m:GetProductPriceNumber('gem.small')
            MyIAPManager.Init()
            return m == MyIAPManager.Instance, before, MyIAPManager.IsInited, m:GetProductPriceNumber('gem.small'),
                m:GetProductISOCurrencyCode('gem.big'), m:GetProductPriceString('gem.big'), m:GetProductPriceString('none')");
        Assert.Equal(new object[] { true, 0.0, true, 2.5, "EUR", "EUR 10", "" }, r);
        // Reads the length of Global.purchaseResults and the three fields of its latest entry. The
        // length comes back as a double.
        string last = "local r = Global.purchaseResults[#Global.purchaseResults] return #Global.purchaseResults, r[1], r[2], r[3]";
        Lua("MyIAPManager.Instance:OnPurchaseClicked('gem.small')");
        Assert.Equal(new object[] { 1.0, "gem.small", false, "PaymentDeclined" }, Lua(last));
        StoreBackend.ApprovePurchases(true);
        Lua("MyIAPManager.Instance:OnPurchaseClicked('gem.small')");
        Assert.Equal(true, Lua(last)[2]);
        // After two clicks, the restore appends a third entry for the owned gem.big, so the count
        // becomes 3.
        Lua("MyIAPManager.Instance:OnRestore()");
        r = Lua(last);
        Assert.Equal(new object[] { 3.0, "gem.big", true }, r[..3]);
    }
}
