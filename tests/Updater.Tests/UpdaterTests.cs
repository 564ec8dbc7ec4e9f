using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

namespace Updater.Tests;

/// <summary>
/// Runs Updater.exe as a process under Mono in a scratch install folder, with a test-only
/// IxreLio.exe that records the arguments it is restarted with.
/// </summary>
public class UpdaterTests
{
    static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
    static string Build(string project, string exe) =>
        Path.Combine(Root, project, "bin", "Debug", "net48", exe);

    static string Install()
    {
        string dir = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "LiveriesCache"));
        Directory.CreateDirectory(Path.Combine(dir, "Docs"));
        File.Copy(Path.Combine(Root, "..", "Updater", "bin", "Debug", "net48", "Updater.exe"), Path.Combine(dir, "Updater.exe"));
        File.Copy(Build("Updater.Tests/FakeLauncher", "IxreLio.exe"), Path.Combine(dir, "IxreLio.exe"));
        File.WriteAllText(Path.Combine(dir, "old.txt"), "old");
        File.WriteAllText(Path.Combine(dir, "Docs", "old.pdf"), "old");
        File.WriteAllText(Path.Combine(dir, "Settings.dormelia"), "settings");
        File.WriteAllText(Path.Combine(dir, "LiveriesCache", "cache.xml"), "cache");
        return dir;
    }

    static string Run(string dir, params string[] args)
    {
        var p = Process.Start(new ProcessStartInfo("mono", "Updater.exe " + string.Join(" ", args))
        { WorkingDirectory = dir, UseShellExecute = false });
        Assert.True(p.WaitForExit(60000));
        string launched = Path.Combine(dir, "launched.txt");
        for (int i = 0; i < 600 && !File.Exists(launched); i++)
            Thread.Sleep(100);
        Thread.Sleep(200);
        return File.ReadAllText(launched);
    }

    [Fact]
    public void Package_ReplacesTheInstallButKeptFiles_AndRestartsWithTheArguments()
    {
        string dir = Install();
        string content = Path.Combine(dir, "..", Path.GetFileName(dir) + "-pkg");
        Directory.CreateDirectory(Path.Combine(content, "Docs"));
        File.Copy(Path.Combine(dir, "IxreLio.exe"), Path.Combine(content, "IxreLio.exe"));
        File.WriteAllText(Path.Combine(content, "new.txt"), "new");
        File.WriteAllText(Path.Combine(content, "Docs", "new.pdf"), "new");
        File.WriteAllText(Path.Combine(content, "Settings.dormelia"), "packaged");
        ZipFile.CreateFromDirectory(content, Path.Combine(dir, "Launcher_1.2.0.zip"));

        string args = Run(dir, "Launcher_1.2.0.zip", "from_msfs");

        Assert.Equal("from_msfs", args.Trim());
        Assert.False(File.Exists(Path.Combine(dir, "old.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "Docs", "old.pdf")));
        Assert.True(File.Exists(Path.Combine(dir, "new.txt")));
        Assert.True(File.Exists(Path.Combine(dir, "Docs", "new.pdf")));
        Assert.Equal("settings", File.ReadAllText(Path.Combine(dir, "Settings.dormelia")));
        Assert.Equal("cache", File.ReadAllText(Path.Combine(dir, "LiveriesCache", "cache.xml")));
        Assert.True(File.Exists(Path.Combine(dir, "Updater.exe")));
        Assert.False(File.Exists(Path.Combine(dir, "Launcher_1.2.0.zip")));
    }

    [Fact]
    public void BrokenPackage_IsDeleted_InstallKept_AndLauncherToldUpdateFailed()
    {
        string dir = Install();
        File.WriteAllText(Path.Combine(dir, "Launcher_1.2.0.zip"), "not a zip");

        string args = Run(dir, "Launcher_1.2.0.zip");

        Assert.Equal("update_failed", args.Trim());
        Assert.False(File.Exists(Path.Combine(dir, "Launcher_1.2.0.zip")));
        Assert.True(File.Exists(Path.Combine(dir, "old.txt")));
        Assert.False(Directory.Exists(Path.Combine(dir, "Temp")));
    }
}
