using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commands;
using IxreLio;
using IxreLio.Controls;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Pages;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[Collection("launcher")]
public class LibraryTests
{
    static LibraryPage Page(Launcher app) => Run.Get<LibraryPage>(app, "libraryPage");

    static PackageStatus? State(Launcher app, string button)
    {
        var b = Run.Get<DORMELIAButton>(Page(app), button);
        return b.Enabled ? Run.Get<PackageStatus>(b, "m_status") : (PackageStatus?)null;
    }

    static Aircraft Aircraft(Launcher app, string name) => app.Aircrafts.Single(a => a.Name == name);

    /// <summary>
    /// EFB, core and the given aircraft of the 737 family installed in a simulator, as the
    /// installer leaves them.
    /// </summary>
    static void Installed(World world, SimType sim, params (string Name, string Version)[] aircraft)
    {
        string core = world.Package(sim, "dormelia-core", "1.0.0") + "/Data/B737/";
        Directory.CreateDirectory(core);
        File.Copy(world.State + "/packages/core-B737/B737.dll", core + "B737.dll");
        File.WriteAllText(core + "ChangeLog.txt", "core changes");
        foreach (var a in aircraft)
        {
            world.Package(sim, "dormelia-aircraft-b737-" + a.Name, a.Version);
            string gsx = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") + "/Virtuali/Airplanes/dormelia_B737_" + a.Name + "/";
            if (sim == SimType.MSFS2024)
                gsx += a.Name + "/";
            Directory.CreateDirectory(gsx);
            File.WriteAllText(gsx + "gsx.cfg", "[section]");
        }
    }

    [Fact]
    public void Buttons_FollowTheInstalledFiles_PerSimulator()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.4.0"), ("400", "1.3.0"));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            Assert.Equal((PackageStatus.Actual, PackageStatus.NeedInstall), (State(app, "btn2020"), State(app, "btn2024")));
            Page(app).SetAircraft(Aircraft(app, "400"));
            Assert.Equal((PackageStatus.NeedUpdate, PackageStatus.NeedInstall), (State(app, "btn2020"), State(app, "btn2024")));
            Page(app).SetAircraft(Aircraft(app, "500"));
            Assert.Equal(((PackageStatus?)PackageStatus.NeedInstall, (PackageStatus?)null), (State(app, "btn2020"), State(app, "btn2024")));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Builds_ShowTheNewestOfEfbCoreAndAircraft_ComparedAsNumbers()
    {
        using var world = new World(json =>
        {
            json["efb_version"] = "1.9.0";
            json["aircraft"][0]["version"] = "1.10.0";
        }, World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.10.0"));
        world.Package(SimType.MSFS2020, "dormelia-core", "1.9.0");
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            Assert.Equal(PackageStatus.Actual, State(app, "btn2020"));
            Assert.Contains("\nFS2020 1.10.0\n", Run.Get<Label>(Page(app), "lCurrentBuilds").Text);
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void InstallProgress_FillsItsShareOfTheWholeBar_WhenOnlyPartIsRepainted()
    {
        var bar = new GradientProgressBar { Width = 200, Height = 20, Value = 50 };
        bar.SetGradient(Color.Red, Color.Red);
        using var bitmap = new Bitmap(200, 20);
        using (var g = Graphics.FromImage(bitmap))
            Run.Call(bar, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 40, 20)));
        Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 10).ToArgb());
    }

    [Fact]
    public void Install_PutsEfbCoreNavdataAndGsxInPlace_ThenTheAircraftIsRefusedWithoutALicence()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            var shown = Run.Answering(DialogResult.OK, () => Run.Call(Page(app), "Btn2024_OnDownload"));
            Assert.Contains("Download failed with: InvalidUser", shown);
            string core = world.Community[SimType.MSFS2024] + "/dormelia-core/";
            Assert.Equal("1.0.0", app.GetPackageVersion(core));
            Assert.Equal(1, System.Diagnostics.FileVersionInfo.GetVersionInfo(core + "Data/B737/B737.dll").FileMajorPart);
            Assert.True(File.Exists(core + "Data/NavData/airports.dat"));
            Assert.True(File.Exists(app.Settings.GetGsxFile(Aircraft(app, "300").Clone(SimType.MSFS2024))));
            Assert.False(Directory.Exists(world.Community[SimType.MSFS2024] + "/dormelia-aircraft-b737-300"));
            Assert.Empty(Directory.GetFiles(World.Root, "*.zip"));
            Assert.Equal(PackageStatus.NeedInstall, State(app, "btn2024"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void EfbUpdate_KeepsTheCoreAndNavdataUnderData()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.4.0"));
        world.Package(SimType.MSFS2020, "dormelia-core", "0.9.0");
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            app.UMC.InstallEfb(SimType.MSFS2020);
            string core = world.Community[SimType.MSFS2020] + "/dormelia-core/";
            Assert.Equal("1.0.0", app.GetPackageVersion(core));
            Assert.True(File.Exists(core + "Data/B737/B737.dll"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Uninstall_RemovesTheAircraftAndGsx_LeavesTheOtherInstalled_AndCoreAndEfbGoWithTheLast()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.4.0"), ("400", "1.4.0"));
        Launcher app = Run.Start("pilot@example.com");
        string community = world.Community[SimType.MSFS2020];
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            Run.Answering(DialogResult.Yes, () => Run.Call(Page(app), "Btn2020_OnDelete"));
            Assert.False(Directory.Exists(community + "/dormelia-aircraft-b737-300"));
            Assert.False(File.Exists(app.Settings.GetGsxFile(Aircraft(app, "300").Clone(SimType.MSFS2020))));
            Assert.True(File.Exists(community + "/dormelia-core/Data/B737/B737.dll"));
            Assert.Equal(PackageStatus.NeedInstall, State(app, "btn2020"));

            Page(app).SetAircraft(Aircraft(app, "400"));
            Assert.Equal(PackageStatus.Actual, State(app, "btn2020"));
            Assert.Contains("\nFS2020 1.4.0\n", Run.Get<Label>(Page(app), "lCurrentBuilds").Text);
            Run.Answering(DialogResult.Yes, () => Run.Call(Page(app), "Btn2020_OnDelete"));
            Assert.False(Directory.Exists(community + "/dormelia-core"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void ChangesAndDocs_OpenTheInstalledPartsFiles()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.4.0"));
        Directory.CreateDirectory(world.Community[SimType.MSFS2020] + "/dormelia-aircraft-b737-300/Docs");
        File.WriteAllText(world.Community[SimType.MSFS2020] + "/dormelia-aircraft-b737-300/Docs/Manual.pdf", "manual");
        string log = world.Dir + "explorer.log";
        Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            Run.Call(Page(app), "btnChangeLog_Click", null, EventArgs.Empty);
            var viewer = Application.OpenForms.OfType<ChangesAndIssuesViewer>().Single();
            string text = Run.Get<TextBox>(viewer, "tbText").Text;
            viewer.Close();
            Assert.Contains("dormelia-aircraft-b737-300 changes", text);
            Assert.Contains("dormelia-aircraft-b737-300 issues", text);
            Assert.Contains("core changes", text);

            Run.Call(Page(app), "btnDocs_Click", null, EventArgs.Empty);
            for (int i = 0; i < 50 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains("Manual.pdf", File.ReadAllText(log));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Liveries_ShowFromTheCacheWithFetchedAvatars_AndDeletingAnAirlinesLastLiveryDeletesItsSounds()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Installed(world, SimType.MSFS2020, ("300", "1.4.0"));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Page(app).SetAircraft(Aircraft(app, "300"));
            var list = Run.Get<DORMELIAListView>(Page(app), "liveriesList");
            var holders = Enumerable.Range(0, list.ItemsCount()).SelectMany(i => ((Control)list.GetItem(i)).Controls.OfType<LiveryHolder>()).ToList();
            Assert.Equal(new[] { "D-ADRM", "G-TEST" }, holders.Select(h => h.Livery.RegistrationNumber).ToArray());
            Assert.All(holders, h => Assert.NotNull(h.Livery.Avatar));
            Assert.True(File.Exists(World.Root + "LiveriesCache/1.png") && File.Exists(World.Root + "LiveriesCache/2.png"));

            var shown = Run.Answering(DialogResult.OK, () => Run.Call(holders[1], "Install", SimType.MSFS2020));
            Assert.Contains("Download failed with: InvalidUser", shown);

            // Dormelia Air's livery and its announcements, installed earlier.
            string livery = app.GetInstallationFolder(holders[0].Livery, SimType.MSFS2020);
            world.Package(SimType.MSFS2020, Path.GetFileName(livery), "1.0.0");
            app.Settings.AirlinesCache.UpdateSounds(77, SimType.MSFS2020, app.Settings);
            string sounds = app.Settings.DORMELIASounds(SimType.MSFS2020, 77);
            Directory.CreateDirectory(sounds);
            File.WriteAllText(sounds + "/welcome.wav", "sound");
            Page(app).OnAnnouncementInstalled(SimType.MSFS2020, 77);
            Assert.Equal("Announcements: FS2020", Run.Get<Label>(holders[0], "m_sounds").Text.TrimEnd());

            // A folder left under the livery's old name beside the installed one.
            string oldName = livery.Substring(0, livery.Length - "-D-ADRM".Length);
            Directory.CreateDirectory(oldName);
            Assert.Equal(PackageStatus.Actual, app.GetLiveryStatus(holders[0].Livery, SimType.MSFS2020));
            Directory.Delete(oldName);

            Run.Answering(DialogResult.Yes, () => Run.Call(holders[0], "Delete", SimType.MSFS2020));
            Assert.False(Directory.Exists(livery));
            Assert.False(Directory.Exists(sounds));
            Assert.Equal(0, app.Settings.AirlinesCache.GetSounds(77, SimType.MSFS2020).InstalledVersion);
            Assert.Equal("Announcements: -", Run.Get<Label>(holders[0], "m_sounds").Text);

            // An aircraft without liveries leaves the list empty and free to scroll.
            Page(app).SetAircraft(Aircraft(app, "400"));
            Assert.Equal(0, list.ItemsCount());
            Assert.False(list.ScrollLocked);
            Run.Call(list, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, -120));
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
