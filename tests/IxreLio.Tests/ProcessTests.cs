using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Commands;
using Xunit;

namespace LauncherTests;

/// <summary>
/// The launcher as its own process, as the installer, the simulator and a user start it.
/// </summary>
[Collection("launcher")]
public class ProcessTests
{
    /// <summary>
    /// Starts the launcher with its own temporary folder, where its single-instance lock and its
    /// notifications live, apart from the test runner's (which loads the launcher's Program too).
    /// </summary>
    static Process Launch(World world, params string[] args) => LaunchFrom(World.Root, world, args);

    static Process LaunchFrom(string folder, World world, params string[] args)
    {
        var psi = new ProcessStartInfo("mono", "IxreLio.exe " + string.Join(" ", args)) { WorkingDirectory = folder, UseShellExecute = false };
        Directory.CreateDirectory(world.Dir + "tmp");
        psi.EnvironmentVariables["TMPDIR"] = world.Dir + "tmp";
        return Process.Start(psi);
    }

    static string Log() => File.Exists(World.Root + "IxreLio_Log.txt") ? File.ReadAllText(World.Root + "IxreLio_Log.txt") : "";

    static void WaitFor(string text, int count = 1)
    {
        for (int i = 0; i < 600 && CountIn(Log(), text) < count; i++)
            Thread.Sleep(100);
        Assert.True(CountIn(Log(), text) >= count, "log lacks " + text);
    }

    static int CountIn(string s, string text) => (s.Length - s.Replace(text, "").Length) / text.Length;

    static string[] Addons(World world, SimType sim) =>
        XDocument.Load(world.Location[sim] + "exe.xml").Root.Elements("Launch.Addon").Select(e => e.Element("Path").Value).ToArray();

    const string _other = "<?xml version=\"1.0\" encoding=\"utf-8\"?><SimBase.Document Type=\"SimConnect\" version=\"1.0\">" +
                          "<Launch.Addon><Name>Other</Name><Path>/opt/other/other.exe</Path></Launch.Addon></SimBase.Document>";

    [Fact]
    public void Install_AddsOneAddonEntryPerSimulator_KeepsOthers_AndMakesTheShortcuts()
    {
        using var world = new World();
        File.WriteAllText(world.Location[SimType.MSFS2024] + "exe.xml", _other);
        // Installed in a folder whose name holds a character that XML escapes.
        string folder = world.Dir + "R&D Launcher/";
        Directory.CreateDirectory(folder);
        foreach (string f in Directory.GetFiles(World.Root))
            File.Copy(f, folder + Path.GetFileName(f));
        for (int i = 0; i < 2; i++)
            Assert.True(LaunchFrom(folder, world, "/install").WaitForExit(60000));

        string self = folder + "IxreLio.exe";
        Assert.Equal(new[] { self }, Addons(world, SimType.MSFS2020));
        Assert.Equal(new[] { "/opt/other/other.exe", self }, Addons(world, SimType.MSFS2024));
        Assert.Equal("from_msfs", XDocument.Load(world.Location[SimType.MSFS2020] + "exe.xml").Root.Element("Launch.Addon").Element("CommandLine").Value);
        Assert.Contains("Target=" + self, File.ReadAllText(world.Desktop + "/DORMELIA Launcher.lnk"));
        Assert.True(File.Exists(folder + "Programs/DORMELIA Launcher/DORMELIA Launcher.lnk"));
    }

    [Fact]
    public void Uninstall_RemovesThisLaunchersEntries_TheShortcutsAndTheSettings()
    {
        using var world = new World();
        File.WriteAllText(world.Location[SimType.MSFS2024] + "exe.xml", _other);
        Assert.True(Launch(world, "/install").WaitForExit(60000));
        File.WriteAllText(World.Root + "Settings.dormelia", "<settings><mail>pilot@example.com</mail></settings>");

        Assert.True(Launch(world, "/uninstall").WaitForExit(60000));

        Assert.Empty(Addons(world, SimType.MSFS2020));
        Assert.Equal(new[] { "/opt/other/other.exe" }, Addons(world, SimType.MSFS2024));
        Assert.False(File.Exists(world.Desktop + "/DORMELIA Launcher.lnk"));
        Assert.False(Directory.Exists(World.Root + "Programs/DORMELIA Launcher"));
        Assert.False(File.Exists(World.Root + "Settings.dormelia"));
    }

    [Fact]
    public void SecondStart_FromTheSimulator_ConnectsTheRunningLauncher_AndExits()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        File.WriteAllText(World.Root + "Settings.dormelia", "<settings><mail>pilot@example.com</mail></settings>");
        Process first = Launch(world);
        try
        {
            WaitFor("Gate started");
            Process second = Launch(world, "from_msfs");
            Assert.True(second.WaitForExit(30000));
            WaitFor("Another instance launched by MSFS");
            WaitFor("Gate started", 2);
            Assert.False(first.HasExited);
        }
        finally
        {
            if (!first.HasExited)
                first.Kill();
            first.WaitForExit();
        }
    }

    [Fact]
    public void MalformedExeXml_IsReportedOnANormalStart_AndOnlyLoggedByInstall()
    {
        using var world = new World();
        File.WriteAllText(world.Location[SimType.MSFS2020] + "exe.xml", "<SimBase.Document><Launch.Addon>");
        foreach (var (args, expected) in new[] { (new string[0], 1), (new[] { "/install" }, 0) })
        {
            var settings = new IxreLio.Settings(args);
            var shown = Run.Answering(System.Windows.Forms.DialogResult.OK, () => settings.CheckMSFSExeAddon(settings.SysInfo.Get(SimType.MSFS2020)));
            settings.CloseLog();
            Assert.Equal(expected, shown.Count(t => t.StartsWith("Unable to create add-on entry for MSFS 2020:")));
        }
    }
}
