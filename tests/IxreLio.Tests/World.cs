using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Commands;
using IxreLio;
using IxreLio.Controls;
using Newtonsoft.Json.Linq;
using VendorServer;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[CollectionDefinition("launcher", DisableParallelization = true)]
public class LauncherCollection { }

/// <summary>
/// A scratch world for one test: XDG folders holding both simulators' installs and a desktop,
/// the stand-in vendor server on this machine with fresh state (its data folder copied, so a
/// test may change the catalogue), and a launcher folder without settings or caches.
/// </summary>
public sealed class World : IDisposable
{
    public static readonly string Root;
    public readonly string Dir, Data, State, Desktop;
    public readonly Dictionary<SimType, string> Community = new Dictionary<SimType, string>();
    public readonly Dictionary<SimType, string> Location = new Dictionary<SimType, string>();
    readonly StandInServer m_server;

    static World()
    {
        // The launcher reads its folder from BaseDirectory, which ends with a separator when the
        // program runs; the test runner's domain leaves it off.
        Root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                                                      .GetValue(AppDomain.CurrentDomain);
        setup.ApplicationBase = Root;
        DORMELIAFonts.Load();
        Environment.SetEnvironmentVariable("DORMELIA_SERVER", "127.0.0.1");
    }

    public World(Action<JObject> catalogue = null, string users = "", bool sims = true)
    {
        Dir = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N")) + "/";
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir + "config");
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Dir + "data");
        Desktop = Dir + "Desktop";
        Directory.CreateDirectory(Dir + "config");
        File.WriteAllText(Dir + "config/user-dirs.dirs", "XDG_DESKTOP_DIR=\"" + Desktop + "\"\n");
        Location[SimType.MSFS2020] = Dir + "config/Microsoft Flight Simulator/";
        Location[SimType.MSFS2024] = Dir + "data/Packages/Microsoft.Limitless_8wekyb3d8bbwe/LocalCache/";
        foreach (var sim in Location.Keys.ToList())
        {
            string packages = Dir + sim + "/Packages";
            Community[sim] = packages + "/Community";
            if (!sims)
                continue;
            Directory.CreateDirectory(Community[sim]);
            Directory.CreateDirectory(Location[sim]);
            File.WriteAllText(Location[sim] + "UserCfg.opt", "Version 1\nInstalledPackagesPath \"" + packages + "\"\n");
        }

        Data = Dir + "server-data";
        Copy(Root + "data", Data);
        var json = JObject.Parse(File.ReadAllText(Data + "/catalogue.json"));
        json["launcher_build"] = Root;
        catalogue?.Invoke(json);
        File.WriteAllText(Data + "/catalogue.json", json.ToString());
        State = Dir + "server-state";
        Directory.CreateDirectory(State);
        File.WriteAllText(State + "/users.txt", users);

        foreach (string f in new[] { "Settings.dormelia", "IxreLio_Log.txt" })
            File.Delete(Root + f);
        if (Directory.Exists(Root + "LiveriesCache"))
            Directory.Delete(Root + "LiveriesCache", true);

        m_server = new StandInServer(Data, State);
        m_server.Start(VendorServer.Program.Ports);
    }

    static void Copy(string from, string to)
    {
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(to + d.Substring(from.Length));
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(f, to + f.Substring(from.Length));
    }

    /// <summary>
    /// A user row of the stand-in's table: confirmed, registered with the given device.
    /// </summary>
    public static string User(string mail, string device) => mail + "\t" + device + "\t1\t" + Guid.Empty + "\t\t\n";

    /// <summary>
    /// This machine's device ID as the launcher reads it.
    /// </summary>
    public static string Device()
    {
        var settings = new Settings(new string[0]);
        settings.CloseLog();
        return settings.SysInfo.MACAddress;
    }

    /// <summary>
    /// A package folder in the simulator's Community folder, as an installer leaves it.
    /// </summary>
    public string Package(SimType sim, string folder, string version)
    {
        string path = Community[sim] + "/" + folder;
        Directory.CreateDirectory(path);
        File.WriteAllText(path + "/manifest.json", "{ \"package_version\": \"" + version + "\" }");
        File.WriteAllText(path + "/ChangeLog.txt", folder + " changes");
        File.WriteAllText(path + "/KnownIssues.txt", folder + " issues");
        return path;
    }

    public string MailedCode(string mail) => File.ReadAllText(State + "/mail/" + mail + ".txt");

    public void Dispose()
    {
        m_server.Stop();
    }
}

/// <summary>
/// Starts the launcher's main window as Program.Main does, and ends it with its threads.
/// </summary>
public static class Run
{
    public static Launcher Start(string user = null, params string[] args)
    {
        if (user != null)
            File.WriteAllText(World.Root + "Settings.dormelia", "<settings><mail>" + user + "</mail></settings>");
        var settings = new Settings(args);
        Settings.BuildNotificationEvents(false);
        var app = new Launcher(settings, new SplashScreen());
        if (app.Status == Launcher._Status.Ready)
        {
            app.Show();
            Application.DoEvents();
        }
        return app;
    }

    public static void Quit(Launcher app)
    {
        Settings.NotificationEvents[(int)Settings.Notification.Quit].Set();
        Settings settings = app.Settings;
        app.Dispose();
        Settings.CloseNotificationEvents();
        settings.CloseLog();
    }

    public static T Get<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (f != null)
                return (T)f.GetValue(o);
            PropertyInfo p = t.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (p != null)
                return (T)p.GetValue(o);
        }
        throw new MissingMemberException(o.GetType().Name, name);
    }

    public static void Set(object o, string name, object value)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
            {
                f.SetValue(o, value);
                return;
            }
        }
        throw new MissingMemberException(o.GetType().Name, name);
    }

    public static object Call(object o, string name, params object[] args)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m != null)
                return m.Invoke(o, args);
        }
        throw new MissingMethodException(o.GetType().Name, name);
    }

    /// <summary>
    /// Answers the message boxes the launcher shows while the action runs, from any thread, and
    /// returns their texts.
    /// </summary>
    public static List<string> Answering(DialogResult answer, Action action)
    {
        var texts = new List<string>();
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.GetType().FullName.Contains("MessageBox") || f.Tag as string == "answered")
                    continue;
                f.Tag = "answered";
                lock (texts)
                    texts.Add(Get<string>(f, "msgbox_text"));
                f.BeginInvoke(new MethodInvoker(() => { f.DialogResult = answer; f.Close(); }));
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Stop();
        }
        return texts;
    }
}
