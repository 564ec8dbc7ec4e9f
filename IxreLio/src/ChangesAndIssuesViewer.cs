using Commands;
using IxreLio.Controls;
using IxreLio.DORMELIAUpdateChain;
using IxreLio.Properties;

namespace IxreLio
{
    /// <summary>
    /// Shows the ChangeLog.txt and KnownIssues.txt of installed packages, one section a package.
    /// </summary>
    public class ChangesAndIssuesViewer : Form
    {
        private readonly TextBox tbText = new TextBox();

        public ChangesAndIssuesViewer(List<PackageLog> logs)
        {
            Text = Resources.ChangesAndKnownIssues;
            ClientSize = new Size(700, 500);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = DORMELIASettings.AppearanceSettings.MainWndColor;
            tbText.Multiline = true;
            tbText.ReadOnly = true;
            tbText.ScrollBars = ScrollBars.Vertical;
            tbText.Dock = DockStyle.Fill;
            tbText.BackColor = BackColor;
            tbText.ForeColor = Color.White;
            tbText.Font = DORMELIAFonts.Reg10;
            Controls.Add(tbText);

            string text = "";
            foreach (PackageLog log in logs)
            {
                text += "==== " + log.Type + Environment.NewLine;
                text += Section(Resources.ChangeLogTitle, log.Changes);
                text += Section(Resources.KnownIssues, log.Issues);
            }
            tbText.Text = text;
            tbText.Select(0, 0);
        }

        /// <summary>
        /// The logs of the aircraft's installed parts: the aircraft, its family's core and the EFB,
        /// for each simulator it is installed in.
        /// </summary>
        public ChangesAndIssuesViewer(Aircraft aircraft, IxreLio launcher) : this(Logs(aircraft, launcher))
        {
            Text += " - " + aircraft.PublicName;
        }

        private static List<PackageLog> Logs(Aircraft aircraft, IxreLio launcher)
        {
            List<PackageLog> logs = new List<PackageLog>();
            foreach (SimType st in new[] { SimType.MSFS2020, SimType.MSFS2024 })
            {
                Aircraft installed = launcher.FindInstalledAircraft(aircraft.ID, st);
                if (installed == null)
                    continue;
                logs.Add(new PackageLog(launcher.GetInstallationFolder(installed), PackageLog.PackageType.Aircraft));
                logs.Add(new PackageLog(launcher.Settings.DORMELIAData(st) + installed.FamilyName, PackageLog.PackageType.Core));
                logs.Add(new PackageLog(launcher.Settings.DORMELIA_CORE(st), PackageLog.PackageType.Efb));
            }
            return logs;
        }

        private static string Section(string title, string file)
        {
            try
            {
                return title + ":" + Environment.NewLine + File.ReadAllText(file).Replace("\r\n", "\n").Replace("\n", Environment.NewLine)
                       + Environment.NewLine + Environment.NewLine;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
