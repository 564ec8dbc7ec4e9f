using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[Collection("launcher")]
public class UpdateTests
{
    [Fact]
    public void NewerLauncherOnTheServer_IsDownloadedBesideTheLauncher_AndTheStartStopsForTheUpdater()
    {
        using var world = new World(json => json["launcher_version"] = "2.1.0", World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Assert.Equal(Launcher._Status.UpdateRequired, app.Status);
            Assert.Equal(World.Root + "Launcher_2.1.0.zip", app.Package);
            using var zip = ZipFile.OpenRead(app.Package);
            var entries = zip.Entries.Select(e => e.FullName).ToList();
            Assert.Contains("IxreLio.exe", entries);
        }
        finally
        {
            File.Delete(app.Package);
            Run.Quit(app);
        }
    }

    [Fact]
    public void StartAfterAFailedUpdate_SkipsTheVersionCheck_AndRunsOn()
    {
        using var world = new World(json => json["launcher_version"] = "2.1.0", World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com", "update_failed");
        try
        {
            Assert.Equal(Launcher._Status.Ready, app.Status);
            Assert.Equal("", app.Package);
            Assert.False(File.Exists(World.Root + "Launcher_2.1.0.zip"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void FailedDownload_IsShown_AndTheLauncherRunsOnAsItWas()
    {
        using var world = new World(json => { json["launcher_version"] = "2.1.0"; json["launcher_build"] = "/nonexistent"; },
                                    World.User("pilot@example.com", World.Device()));
        Launcher app = null;
        var shown = Run.Answering(System.Windows.Forms.DialogResult.OK, () => app = Run.Start("pilot@example.com"));
        try
        {
            Assert.Contains("Download failed with: InvalidPackageID", shown);
            Assert.Equal(Launcher._Status.Ready, app.Status);
            Assert.Equal(8, app.SimAircrafts.Count);
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
