using System;
using System.Linq;
using System.Windows.Forms;
using Commands;
using IxreLio;
using IxreLio.Controls;
using IxreLio.Pages;
using IxreLio.Payment;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[Collection("launcher")]
public class StoreTests
{
    static StorePage Page(Launcher app) => Run.Get<StorePage>(app, "storePage");

    static DORMELIAHorizontalList Durations(Launcher app) => Run.Get<DORMELIAHorizontalList>(Page(app), "lstDurations");

    static Button Buy(Launcher app) => Run.Get<Button>(Page(app), "btnBuy");

    static int Price(Launcher app) => Run.Get<int>(Buy(app), "Price");

    static Aircraft Aircraft(Launcher app, string name) => app.Aircrafts.Single(a => a.Name == name);

    static void License(Launcher app, int objectID)
    {
        app.Licenses.Add(new License(objectID, true, DateTime.MinValue));
        foreach (Aircraft a in app.Aircrafts)
            a.ApplyLicense(app.Licenses);
    }

    [Fact]
    public void Price_FollowsTheObjectAndTheChosenLicenceType()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetFamily(app.Families[0]);
            Assert.Equal(new[] { "Monthly", "Yearly", "Infinite" }, Run.Get<NamedItem<int>[]>(Durations(app), "Items").Select(i => i.Name));
            Assert.Equal(250, Price(app));
            Run.Call(Durations(app), "SelectItem", 1);
            Assert.Equal(120, Price(app));

            Page(app).SetAircraft(Aircraft(app, "300"));
            Assert.Equal(new[] { "Infinite" }, Run.Get<NamedItem<int>[]>(Durations(app), "Items").Select(i => i.Name));
            Assert.Equal(90, Price(app));
            Assert.True(Buy(app).Enabled);
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Buy_IsDisabled_ByAnUnownedParent_AnOwnedAircraftOfTheFamily_OrAnOwnedObject()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300F"));
            Assert.False(Buy(app).Enabled);
            Assert.Equal("To buy this aircraft you need to buy DORMELIA 737-300 first.", Run.Get<Label>(Page(app), "lBuyError").Text);

            License(app, 1);
            Page(app).SetAircraft(Aircraft(app, "300F"));
            Assert.True(Buy(app).Enabled);
            Page(app).SetAircraft(Aircraft(app, "300"));
            Assert.False(Buy(app).Enabled);
            Assert.True(Run.Get<Panel>(Page(app), "panLicenseStatus").Visible);

            var shown = Run.Answering(DialogResult.OK, () => Page(app).SetFamily(app.Families[0]));
            Assert.Equal(new[] { "The family cannot be bought while one of its aircraft is licensed." }, shown);
            Assert.False(Buy(app).Enabled);
            Page(app).SetFamily(app.Families[1]);
            Assert.True(Buy(app).Enabled);
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Purchase_IsUnpaid_ThenTheLicenceIsPolledWithNavigationLocked_UntilItTimesOut()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetFamily(app.Families[1]);
            int orders = PaymentService.Orders.Count;
            var pay = new Timer { Interval = 100 };
            pay.Tick += (s, e) =>
            {
                var window = Application.OpenForms.OfType<BuyWindow>().FirstOrDefault();
                if (window == null)
                    return;
                pay.Stop();
                Run.Call(window, "BtnPay_Click", null, EventArgs.Empty);
                Assert.Equal(PaymentStatus.Unpaid, window.Result);
                window.Close();
            };
            pay.Start();
            Run.Call(Page(app), "btnBuy_Click", null, EventArgs.Empty);

            Assert.Equal(orders + 1, PaymentService.Orders.Count);
            Assert.StartsWith("10001 pilot@example.com Infinite BankCard", PaymentService.Orders.Last());
            var poll = Run.Get<Timer>(app, "m_LicenseCheckTimer");
            Assert.True(poll.Enabled);
            Assert.False(Run.Get<ImageRadioButton>(app, "btnStore").Enabled);

            // The test's own shortcut: the next poll comes at once, 31 minutes after the purchase.
            poll.Interval = 50;
            Run.Set(app, "m_licenseBought", DateTime.Now.AddMinutes(-31));
            var shown = Run.Answering(DialogResult.OK, () =>
            {
                for (int i = 0; i < 100 && poll.Enabled; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            });
            Assert.False(poll.Enabled);
            Assert.Contains("The license has not been updated yet. If you have paid, please contact support.", shown);
            Assert.True(Run.Get<ImageRadioButton>(app, "btnStore").Enabled);
            Assert.True(Buy(app).Enabled);
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
