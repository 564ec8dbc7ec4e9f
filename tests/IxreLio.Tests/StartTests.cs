using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commands;
using IxreLio;
using IxreLio.Controls;
using IxreLio.Pages;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[Collection("launcher")]
public class StartTests
{
    [Fact]
    public void NewUser_GetsASettingsFile_AndOnlyTheAccountPage()
    {
        using var world = new World();
        Launcher app = Run.Start();
        try
        {
            Assert.Equal(Launcher._Status.Ready, app.Status);
            Assert.Equal("", System.Xml.Linq.XDocument.Load(World.Root + "Settings.dormelia").Root.Element("mail").Value.Trim());
            Assert.Same(Run.Get<AccountPage>(app, "accountPage"), Run.Get<LauncherPage>(app, "m_currentPage"));
            Assert.Equal(new[] { false, false, false, true },
                new[] { "btnStore", "btnLibrary", "btnSupport", "btnAccount" }.Select(b => Run.Get<ImageRadioButton>(app, b).Enabled));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void RegisteredUser_StartsOnTheStore_WithTheCatalogueForEachInstalledSim()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Assert.Equal(Launcher._Status.Ready, app.Status);
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.Same(Run.Get<StorePage>(app, "storePage"), Run.Get<LauncherPage>(app, "m_currentPage"));
            Assert.Equal("B737", Run.Get<AircraftFamily>(Run.Get<StorePage>(app, "storePage"), "Family").Name);
            Assert.Equal(new[] { "B737", "B757" }, app.Families.Select(f => f.Name).ToArray());
            // 300, 400 and 300F suit both sims, 500 only 2020 and 200 only 2024.
            Assert.Equal(8, app.SimAircrafts.Count);
            Assert.Equal(new[] { SimType.MSFS2020 }, app.SimAircrafts.Where(a => a.Name == "500").Select(a => a.Type).ToArray());
            Assert.Empty(app.Licenses);
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void MandatoryUpdates_InstallNavdataCoreAndGsx_ForAnInstalledAircraft_AndShowTheirChanges()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        world.Package(SimType.MSFS2024, "dormelia-core", "1.0.0");
        world.Package(SimType.MSFS2024, "dormelia-aircraft-b757-200", "0.9.2");
        File.WriteAllText(World.Root + "Settings.dormelia",
            "<settings><mail>pilot@example.com</mail><behavior_settings><show_changes>1</show_changes></behavior_settings></settings>");
        Launcher app = Run.Start();
        try
        {
            string data = world.Community[SimType.MSFS2024] + "/dormelia-core/Data/";
            Assert.True(File.Exists(data + "NavData/airports.dat"));
            Assert.Equal(2, System.Diagnostics.FileVersionInfo.GetVersionInfo(data + "B757/B757.dll").FileMajorPart);
            Assert.True(File.Exists(app.Settings.GetGsxFile(app.FindAircraft(5, SimType.MSFS2024))));
            Assert.False(Directory.Exists(world.Community[SimType.MSFS2020] + "/dormelia-core"));
            var viewer = Application.OpenForms.OfType<global::IxreLio.ChangesAndIssuesViewer>().Single();
            Assert.Contains("Autobrake logic reworked", Run.Get<TextBox>(viewer, "tbText").Text);
            viewer.Close();
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Quit_FromTheTrayMenu_ClosesTheWindow_AndEndsTheBackgroundThreads()
    {
        using var world = new World();
        Launcher app = Run.Start();
        var timer = new Timer { Interval = 500 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            var menu = Run.Get<ContextMenuStrip>(app, "trayMenu");
            Run.Call(app, "trayMenu_ItemClicked", menu, new ToolStripItemClickedEventArgs(Run.Get<ToolStripMenuItem>(app, "menuQuit")));
        };
        timer.Start();
        bool stuck = false;
        var guard = new Timer { Interval = 20000 };
        guard.Tick += (s, e) => { guard.Stop(); stuck = true; app.Close(); };
        guard.Start();
        Application.Run(app);
        guard.Stop();
        Assert.False(stuck);
        Assert.True(Settings.NotificationEvents[(int)Settings.Notification.Quit].WaitOne(0));
        Settings.CloseNotificationEvents();
        app.Settings.CloseLog();
    }

    [Fact]
    public void Window_ClosesToTheTray_AndALeftClickOnTheIconTogglesIt()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Assert.Equal("Launcher version 2.0.36", Run.Get<Label>(app, "lLauncherVersion").Text);
            var title = Run.Get<TitleBar>(app, "panTitle");
            Run.Get<Button>(title, "m_close").PerformClick();
            Assert.False(app.Visible);
            var left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            Run.Call(app, "niClick", null, left);
            Assert.True(app.Visible);
            Run.Call(app, "niClick", null, left);
            Assert.False(app.Visible);
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
