// Stand-in for the Windows Script Host shell (COM library IWshRuntimeLibrary), which does not
// exist outside Windows. It gives the launcher's shortcut code the special folders it asks for
// and writes each shortcut as a small text file naming its target, icon and description.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshSpecialFolders
    {
        public object Item(string name)
        {
            return name == "Desktop" ? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) : "";
        }
    }

    public class WshShell
    {
        public WshSpecialFolders SpecialFolders { get; } = new WshSpecialFolders();

        public IWshShortcut CreateShortcut(string location)
        {
            return new WshShortcut(location);
        }

        class WshShortcut : IWshShortcut
        {
            readonly string m_location;

            public string Description { get; set; } = "";
            public string TargetPath { get; set; } = "";
            public string IconLocation { get; set; } = "";

            public WshShortcut(string location)
            {
                m_location = location;
            }

            public void Save()
            {
                string folder = Path.GetDirectoryName(m_location);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                File.WriteAllText(m_location, "[Shortcut]\nTarget=" + TargetPath + "\nIcon=" + IconLocation + "\nDescription=" + Description + "\n");
            }
        }
    }
}
