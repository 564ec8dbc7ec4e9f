/*
 * Starts a single-instance desktop application and manages its desktop and Start Menu shortcuts.
 * Main claims a named mutex. A second instance only signals the running one through a notification
 * event and then exits. Otherwise Settings reads the arguments and may ask for an uninstall
 * (remove shortcuts, clear the per-simulator data) or an install (create shortcuts), and each of
 * these ends after closing the log. A normal run shows the splash screen on its own UI thread,
 * builds the main form on the main thread, runs that form if it is ready, and may afterwards start
 * the updater.
 */
using Commands;
using System.Diagnostics;

namespace IxreLio
{
    internal static class Program
    {
        /// <summary>
        /// The constructor asks for initial ownership, so Main's zero-timeout WaitOne succeeds in
        /// the first instance and fails while another process holds the mutex.
        /// </summary>
        private static readonly Mutex mutex = new(true, "{B480E02E-2494-4D84-9EA9-4E44711AF97C}");

        private static string _shortcut_name = "DORMELIA Launcher.lnk";
        private static string _shortcut_description = "DORMELIA Launcher";

        /// <summary>
        /// Writes a shortcut file at the given path that targets the running executable and uses an
        /// icon file expected in the same directory.
        /// </summary>
        private static void CreateShortcut(string location)
        {
            // Shortcut to launcher

            IWshRuntimeLibrary.WshShell WshShell = new();
            IWshRuntimeLibrary.IWshShortcut Shortcut = WshShell.CreateShortcut(location);
            Shortcut.Description = _shortcut_description;
            Shortcut.TargetPath = Application.ExecutablePath;
            // The icon path is the executable's directory plus the icon file name, so C:\App\x.exe
            // gives C:\App\ followed by that name.
            Shortcut.IconLocation = Path.GetDirectoryName(Application.ExecutablePath) + @"\DORMELIAIcon.ico";
            Shortcut.Save();
        }

        private static string GetDesktopShortcutAddress()
        {
            // The Desktop folder comes from the shell's special folders, so it follows the user's
            // real Desktop location.
            return new IWshRuntimeLibrary.WshShell().SpecialFolders.Item("Desktop") + @"\" + _shortcut_name;
        }

        public static bool DesktopShortcutExists()
        {
            return File.Exists(GetDesktopShortcutAddress());
        }

        public static void CreateDesktopShortcut()
        {
            CreateShortcut(GetDesktopShortcutAddress());
        }

        public static void CreateStartMenuShortcut()
        {
            // The shortcut gets its own subfolder under the common Programs menu, named after the
            // description, so removal can delete that whole folder.
            string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", _shortcut_description);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            CreateShortcut(Path.Combine(folderPath, _shortcut_name));
        }

        public static void RemoveStartMenuShortcut()
        {
            string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), "Programs", _shortcut_description);
            try
            {
                if (Directory.Exists(folderPath))
                {
                    // The recursive delete removes the shortcut and anything else in the folder,
                    // and any failure is swallowed so the uninstall can go on.
                    Directory.Delete(folderPath, true);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void RemoveDesktopShortcut()
        {
            string filename = new IWshRuntimeLibrary.WshShell().SpecialFolders.Item("Desktop") + @"\" + _shortcut_name;

            try
            {
                // File.Delete does nothing when the file is absent, and other failures are ignored
                // here.
                File.Delete(filename);
            }
            catch (Exception)
            {
            }
        }

        [STAThread]
        private static void Main(string[] args)
        {
            ApplicationConfiguration.Initialize();

            if (!mutex.WaitOne(TimeSpan.Zero, true))
            {
                // The running instance is asked to come to the front, or to connect when the
                // arguments show a simulator launch. The chosen event is found by its enum value
                // used as an index.
                Settings.BuildNotificationEvents(true);
                Settings.Notification notification = Settings.Notification.BringToFront;
                if (Settings.CalledFromMSFS(args))
                {
                    notification = Settings.Notification.ConnectToMSFS;
                }
                Settings.NotificationEvents[(int)notification].Set();
                Settings.CloseNotificationEvents();
                return; // Already running.
            }

            Settings settings = new(args);
            if (settings.Uninstall)
            {
                try
                {
                    RemoveDesktopShortcut();
                    RemoveStartMenuShortcut();
                    // Both simulator entries are cleared. An exception in any earlier step skips
                    // the remaining steps and is only logged.
                    settings.Clear(settings.SysInfo.Get(SimType.MSFS2020));
                    settings.Clear(settings.SysInfo.Get(SimType.MSFS2024));
                }
                catch (Exception ex)
                {
                    settings.Log(ex.Message);
                }
                settings.CloseLog();
                return; // Done.
            }

            // This runs before the install check, so an install run also performs the add-on check
            // for both simulators.
            settings.CheckMSFSExeAddon(settings.SysInfo.Get(SimType.MSFS2020));
            settings.CheckMSFSExeAddon(settings.SysInfo.Get(SimType.MSFS2024));

            if (settings.Install)
            {
                try
                {
                    CreateStartMenuShortcut();
                    CreateDesktopShortcut();
                }
                catch (Exception ex)
                {
                    settings.Log(ex.Message);
                }
                settings.CloseLog();
                return; // Done.
            }

            // This is reached only on a normal run, after the install and uninstall paths have
            // returned.
            Settings.BuildNotificationEvents(false);

            Controls.DORMELIAFonts.Load();

            SplashScreen splashScreen = new();

            new Thread(() =>
            {
                // This thread will have its own context (and thus its own thread ID).
                // The result case that the window handle is created in this thread.
                // Run it in this thread then, and run the service in the main thread.
                Application.Run(splashScreen);
            }).Start();
            // The splash is closed through its window, so the main form waits until it has one.
            while (!splashScreen.IsHandleCreated)
                Thread.Sleep(10);

            // The main form is built on the main thread while the splash stays responsive on its
            // own thread.
            IxreLio app = new(settings, splashScreen);

            // Close splash screen only after main form is loaded in the main thread.
            splashScreen.
                Invoke(new MethodInvoker(delegate ()
                {
                    // Invoke runs Close on the splash's own thread, which ends that thread's
                    // Application.Run.
                    splashScreen.Close();
                }));

            // Any status other than Ready skips the form, but the events and the log are still
            // closed.
            if (app.Status == IxreLio._Status.Ready)
            {
                try
                {
                    Application.Run(app);
                }
                catch (Exception ex)
                {
                    settings.Log(ex.ToString());
                }
            }

            settings.Log("Closing events");
            Settings.CloseNotificationEvents();
            settings.CloseLog();

            // The events and the log are already closed here, so the updater starts after this
            // instance has released them.
            if (app.Status == IxreLio._Status.UpdateRequired)
            {
                // The updater gets the package file name followed by the original arguments, each
                // quoted. For example, C:\x\pkg.zip with the argument -a becomes: pkg.zip "-a"
                string arguments = Path.GetFileName(app.Package);
                foreach (string arg in args)
                {
                    arguments += " \"" + arg + "\"";
                }
                Process.Start(new
                ProcessStartInfo
                {
                    Arguments = arguments,
                    FileName = settings.Updater,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                });
            }
        }
    }
}
