/*
 * Updates the application folder from a zip package named by the first argument, then restarts the
 * launcher. The package is first extracted into a Temp folder only to check that it reads, and it
 * is deleted if that fails. On success, every top-level folder and file is removed except the
 * exclusions and the package itself, and the whole pass is retried every 100 ms. The package's
 * entries are then extracted, and the launcher is started with the optional second argument, plus
 * update_failed when a stage failed.
 */
using System.IO.Compression;

namespace Updater;
public static class Program
{
    /// <summary>
    /// Each name is matched as a substring of a top-level file name, so "Updater." keeps every file
    /// whose name contains it.
    /// </summary>
    static string[] filesToExclude = new string[] { "Settings.dormelia", "Updater." };
    /// <summary>
    /// Unlike files, folders are kept only on an exact path match under the base directory.
    /// </summary>
    static string[] foldersToExclude = new string[] { "LiveriesCache" };
    static void Main(string[] args)
    {
        // With no package name nothing happens and the launcher is not restarted.
        if (args.Length < 1)
            return;

        bool success = false;
        string tempFolder = AppDomain.CurrentDomain.BaseDirectory + "Temp";
        try
        {
            Directory.CreateDirectory(tempFolder);
            // Paths are joined by concatenation, so BaseDirectory must end with a separator; the
            // Temp copy is discarded in finally.
            ZipFile.ExtractToDirectory(AppDomain.CurrentDomain.BaseDirectory + args[0], tempFolder);
            success = true;
        }
        catch (Exception)
        {
            try
            {
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + args[0]);
            }
            catch (Exception) {}
        }
        finally
        {
            try
            { 
                Directory.Delete(tempFolder, true);
            }
            catch (Exception){}

        }

        if (success)
        {
            bool retry = true;
            int tries = 0;
            while (retry)
            {
                try
                {
                    foreach (var folder in Directory.EnumerateDirectories(AppDomain.CurrentDomain.BaseDirectory))
                    {
                        bool delete = true;
                        foreach (var folderToEx in foldersToExclude)
                        {
                            if (folder == AppDomain.CurrentDomain.BaseDirectory + folderToEx)
                            {
                                delete = false;
                                break;
                            }
                        }
                        if (delete)
                        {
                            Directory.Delete(folder, true);
                        }
                    }

                    foreach (var file in Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "*.*", SearchOption.TopDirectoryOnly))
                    {
                        bool delete = true;
                        // The package must survive the clean-up because it is reopened below for
                        // installation.
                        if (Path.GetFileName(file).Contains(args[0]))
                            delete = false;

                        foreach (var fileEx in filesToExclude)
                        {
                            if (Path.GetFileName(file).Contains(fileEx))
                            {
                                delete = false;
                                break;
                            }
                        }
                        if(delete)
                            File.Delete(file);
                    }

                    retry = false;
                }
                catch (Exception)
                {
                    // A failure restarts the whole pass; items already deleted are simply no
                    // longer enumerated.
                    tries++;
                    // The package is still put in place and the launcher restarted, told the update
                    // failed.
                    if (tries > 100)
                    {
                        success = false;
                        break;
                    }

                    Thread.Sleep(100);
                }
            }
            try
            {
                // Files kept through the clean-up (the settings, the Updater) stay as they are.
                using (var zip = ZipFile.OpenRead(AppDomain.CurrentDomain.BaseDirectory + args[0]))
                    foreach (var entry in zip.Entries)
                    {
                        string target = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + entry.FullName);
                        // Entries whose resolved path leaves the base directory, for example
                        // through "..", are skipped.
                        if (!target.StartsWith(AppDomain.CurrentDomain.BaseDirectory))
                            continue;
                        // An empty Name marks a directory entry, so that directory is created; for
                        // a file, its parent is created.
                        Directory.CreateDirectory(entry.Name.Length == 0 ? target : Path.GetDirectoryName(target));
                        if (entry.Name.Length > 0 && !File.Exists(target))
                            entry.ExtractToFile(target);
                    }
                // The package is deleted only after every entry is written.
                File.Delete(AppDomain.CurrentDomain.BaseDirectory + args[0]);
            }catch(Exception){ success = false; }
        }
        
        var launcher = new System.Diagnostics.ProcessStartInfo();
        if (args.Length == 2)
            launcher.Arguments = args[1];
        if (!success)
            launcher.Arguments += " update_failed";
        launcher.FileName = AppDomain.CurrentDomain.BaseDirectory + "IxreLio.exe";
        System.Diagnostics.Process.Start(launcher);
    }
}
