/*
 * Base dialog that runs a subclass's Install on a background thread while showing progress, and
 * acts as the IUpdater that installers report to. Start shows it modally, and its Shown event
 * launches the worker. The worker calls Install, records Success, and closes the dialog through
 * Invoke, which ends ShowDialog. SetTotalSize and SetReceivedSize marshal progress to the UI
 * thread. The Cancel button only clears a flag that SetReceivedSize returns, which the installer
 * sees on its next report.
 */
using Commands;

namespace IxreLio
{
    public abstract partial class DownloadProgress : Form, IUpdater
    {
        //Download progress form should be inherited by a class that implements Install method.
        //This new class contains process for installation/downloading of anything
        //This parent class handles form initialization and starts the process.
        protected abstract void Install();

        protected IxreLio Launcher { get; set; }
        protected string Folder { get; set; }
        public bool Success { get; private set; } //True if the download succeeded (not canceled)

        /// <summary>
        /// Set on the UI thread by Cancel and read on the worker thread through SetReceivedSize.
        /// </summary>
        bool m_canContinue = true;

        protected DownloadProgress(IxreLio launcher, string folder, string caption, bool showCancel) : base()
        {
            this.InitializeComponent();
            this.BackColor = AppearanceSettings.DownloadDlgColor;
            this.Launcher = launcher;
            this.Folder = folder;
            // The worker starts only once the form is shown, so its Invoke calls have a window
            // handle to target.
            this.Shown += new EventHandler(DownloadProgress_Shown);
            btnCancel.Visible = showCancel;
            this.lCaption.Text = Properties.Resources.Downloading + caption;
            this.pbDownload.SetGradient(AppearanceSettings.MainMenuGradientStart, AppearanceSettings.MainMenuGradientEnd);
        }

        protected void Reset(string caption)
        {
            // Called from Install on the worker thread, so the label change is marshalled to the
            // UI thread.
            this.Invoke(new MethodInvoker(()=> {
                this.lCaption.Text = Properties.Resources.Downloading + caption;
            }));
        }

        private void DownloadProgress_Shown(object sender, EventArgs e)
        {
            Thread thread = new Thread(Download);
            thread.Start();
        }

        private void Download()
        {
            Success = false;
            try
            {
                this.Install();
                Success = true;
            }
            catch (Exception e)
            {
                // An exception leaves Success false; this message box is shown from the worker
                // thread.
                MessageBox.Show(e.Message, Properties.Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Invoke(new MethodInvoker(()=>
            {
                // DialogResult is OK after a failure too, so callers tell the outcome apart
                // through Success.
                this.DialogResult = DialogResult.OK;
                Close();
            }));
        }

        //Implements IUpdater
        public void Start()
        {
            this.WindowState = FormWindowState.Normal;
            this.ShowDialog();
        }

        //Implements IUpdater
        public bool SetReceivedSize(Int64 size)
        {
            this.pbDownload.Invoke(new MethodInvoker(() =>
            {
                this.pbDownload.Value = (int)size;
            }));
            return m_canContinue;
        }

        //Implements IUpdater
        public void SetTotalSize(Int64 size)
        {
            this.pbDownload.Invoke(new MethodInvoker(() =>
            {
                pbDownload.Minimum = 0;
                // The maximum is size + 1, so a total of 0 still gives a maximum above the
                // minimum.
                pbDownload.Maximum = (int)(size + 1);
                pbDownload.Value = 0;
            }));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_canContinue = false;
        }
    }
}
