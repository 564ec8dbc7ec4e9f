namespace IxreLio;
using System.Diagnostics;
using System.Net.Sockets;
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Runtime;
using IWshRuntimeLibrary;
using File = System.IO.File;
using System.Management;
using System.Drawing.Drawing2D;
using Commands;

/// <summary>
///  The main entry point for the application.
/// </summary>
static class Program
{

    #region Data

    static readonly Mutex mutex = new Mutex(true, "{B480E02E-2494-4D84-9EA9-4E44711AF97C}");

    static string _shortcut_name = "DORMELIA Launcher.lnk";
    static string _shortcut_description = "DORMELIA Launcher";

    #endregion

    #region Private methods

    static void CreateDesktopShortcut()
    {
        object shDesktop = (object)"Desktop";
        WshShell shell = new WshShell();
        string shortcutAddress = /*dynamic*/(string)shell.SpecialFolders.Item(ref shDesktop) + @"\" + _shortcut_name;
        IWshShortcut shortcut = /*dynamic*/(IWshShortcut)shell.CreateShortcut(shortcutAddress);
        shortcut.Description = _shortcut_description;
        shortcut.TargetPath = Application.ExecutablePath;
        shortcut.Save();
    }

    static void CreateStartMenuShortcut()
    {
        string commonStartMenuPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu),
                                                    @"Programs", _shortcut_description);

        if (!Directory.Exists(commonStartMenuPath))
        {
            Directory.CreateDirectory(commonStartMenuPath);
        }
        string appStartMenuPath = Path.Combine(commonStartMenuPath, _shortcut_name);

        WshShell shell = new WshShell();
        IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(appStartMenuPath); 
        shortcut.Description = _shortcut_description;
        shortcut.TargetPath = Application.ExecutablePath;
        shortcut.Save();
    }
    
    static void RemoveStartMenuShortcut()
    {
        string commonStartMenuPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu),
                                    @"Programs", _shortcut_description);
        try
        {
            if (Directory.Exists(commonStartMenuPath))
            {
                Directory.Delete(commonStartMenuPath, recursive: true);
            }
        }
        catch (Exception)
        {
            
        }
    }

    static void RemoveDesktopShortcut()
    {
        object shDesktop = (object)"Desktop";
        WshShell shell = new WshShell();
        string shortcutAddress = (string)shell.SpecialFolders.Item(ref shDesktop) + @"\" + _shortcut_name;

        try
        {
            File.Delete(shortcutAddress);
        }
        catch (Exception)
        {
            
        }
    }

    #endregion

    #region Entry point

    /// <summary>
    ///  The main entry point for the application.
    /// </summary>

    [STAThread]
    static void Main(string[] args)
    {
        ApplicationConfiguration.Initialize();

        if (!mutex.WaitOne(TimeSpan.Zero, true))
        {
            Settings.BuildNotificationEvents(create: true);
            Settings.Notification ev = Settings.Notification.BringToFront;
            if (Settings.CalledFromMSFS(args))
            {
                ev = Settings.Notification.ConnectToMSFS;
            }
            Settings.NotificationEvents[(int)ev].Set();
            Settings.CloseNotificationEvents();
            return;
        }

        Settings settings = new Settings(args);

        if (settings.Uninstall)
        {
            RemoveDesktopShortcut();
            RemoveStartMenuShortcut();
            settings.Clear(settings.SysInfo.Get(SimType.fsx));
            settings.Clear(settings.SysInfo.Get(SimType.p3d));
            settings.CloseLog();
            return;
        }

        settings.CheckMSFSExeAddon(settings.SysInfo.Get(SimType.fsx));
        settings.CheckMSFSExeAddon(settings.SysInfo.Get(SimType.p3d));
        if (settings.Install)
        {
            CreateStartMenuShortcut();
            CreateDesktopShortcut();
            settings.CloseLog();
            return;
        }
        
        Settings.BuildNotificationEvents(create: false);

        SplashScreen splash = new SplashScreen();
        new Thread(() => { Application.Run(splash); }).Start();
        IxreLio l = new IxreLio(settings, splash);
        splash.Invoke(new MethodInvoker(delegate { splash.Close(); }));

        if (!l.UpdateRequired)
        {
            try
            {
                Application.Run(l);
            }
            catch (Exception)
            {}
        }

        settings.Log("Closing events");
        Settings.CloseNotificationEvents();

        settings.CloseLog();

        if (l.UpdateRequired)
        {
            string append = Path.GetFileName(l.Package);

            foreach (string s in args)
            {
                append += " " + s;
            }
            
            Process.Start(new ProcessStartInfo()
            {
                Arguments = append,
                FileName = settings.Updater,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            });
        }
    }

    #endregion

}
