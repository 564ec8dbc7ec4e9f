/*
 * Runs a derived class's Install step on a background thread inside a borderless modal dialog that
 * shows a caption and a progress bar. Start opens the dialog modally, and its Shown event launches
 * the worker thread. That thread calls Install, records Success and then closes the dialog on the
 * UI thread. While Install runs, the IUpdater methods push bar and caption changes onto the UI
 * thread through Invoke. The size-reporting methods also return whether Cancel has been pressed.
 */
using Commands;
using IxreLio.Controls;
using IxreLio.Properties;

namespace IxreLio;

/// <summary>
/// Displays a progress dialog and implements the IUpdater interface which gets used downloading stuff, scenary or programm updates
/// On the main screen. everything is being handled on the ui thread, although this is inefficient, downloading is slower
/// anyway, so the GUI doesn't stall while downloading.
/// </summary>
public abstract class DownloadProgress : Form, IUpdater
{
    private System.ComponentModel.IContainer components = null;
    private GradientProgressBar pbDownload;
    private FlatButton btnCancel;
    private Label lCaption;
    private bool m_centerCaption;
    private bool m_showDownloading = true;

    // Used by derived classed to handle the installation
    protected IxreLio Launcher { get; set; }
    protected string Folder { get; set; }
    public bool Success { get; private set; }

    protected abstract void Install();

    private string MakeCaption(string caption)
    {
        // The downloading prefix is added only when the constructor enabled it, so caption "X"
        // becomes Resources.Downloading followed by "X".
        return m_showDownloading ? $"{Resources.Downloading}{caption}" : caption;
    }

    private bool m_canContinue = true;

    protected DownloadProgress(IxreLio launcher, string folder, string caption,
        bool showCancel, bool centerCaption, bool showDownloadingString)
    {
        InitializeComponent();
        BackColor = DORMELIASettings.AppearanceSettings.MainWndColor;
        m_showDownloading = showDownloadingString;
        m_centerCaption = centerCaption;
        Launcher = launcher;
        Folder = folder;
        Shown += DownloadProgress_Shown;
        btnCancel.Visible = showCancel;
        lCaption.Font = DORMELIAFonts.Reg10;
        btnCancel.Font = DORMELIAFonts.Reg10;
        lCaption.Text = MakeCaption(caption); // doesn't have to be invoked, it's initialize
        Point p = lCaption.Location;
        // Vertically centres the caption above the progress bar: with the bar at Y 30 and a label
        // 15 high, the caption lands at Y 7.
        p.Y = (pbDownload.Location.Y - lCaption.Height) / 2;
        lCaption.Location = p;
        CenterCaption();
        pbDownload.SetGradient(
            DORMELIASettings.AppearanceSettings.MainMenuGradientStart, DORMELIASettings.AppearanceSettings.MainMenuGradientEnd);
    }

    protected void CenterCaption()
    {
        if (m_centerCaption)
        {
            Point p = lCaption.Location;
            // Uses the form's full width, and the label autosizes, so this must run after every
            // text change; Reset and SetStatus do so.
            p.X = (Width - lCaption.Width) / 2;
            lCaption.Location = p;
        }
    }

    protected void Reset(string caption)
    {
        Invoke(new MethodInvoker(() =>
        {
            lCaption.Text = MakeCaption(caption);
            CenterCaption();
            pbDownload.Value = 0;
        }));
    }

    // STart the thread that does the downloading
    private void DownloadProgress_Shown(object sender, EventArgs e)
    {
        new Thread(Download).Start();
    }

    private void Download()
    {
        Success = false;
        try
        {
            // A user cancel ends the run silently and leaves Success false; any other exception is
            // shown in a message box.
            Install();
            Success = true;
        }
        catch (IUpdater.DownloadCancelledByUserException)
        {
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Closing is marshalled because this runs on the worker thread; DialogResult is OK even on
        // failure, so callers must check Success.
        Invoke(new MethodInvoker(() =>
        {
            DialogResult = DialogResult.OK;
            Close();
        }));
    }

    public void Start()
    {
        WindowState = FormWindowState.Normal;
        ShowDialog();
    }

    // IUpdater methods
    public bool SetReceivedSize(long size)
    {
        // Sizes are cast to int; the return value tells the caller whether to keep going.
        pbDownload.Invoke(new MethodInvoker(() => { pbDownload.Value = (int) size; }));
        return m_canContinue;
    }

    protected void _AddReceivedSize(long size)
    {
        pbDownload.Invoke(new MethodInvoker(() => { pbDownload.Value += (int) size; }));
    }

    public bool AddReceivedSize(long size)
    {
        // The lock serialises callers on several threads before each increment is marshalled.
        lock (pbDownload)
            _AddReceivedSize(size);
        return m_canContinue;
    }

    protected void _SetTotalSize(long size)
    {
        pbDownload.Invoke(new MethodInvoker(() =>
        {
            pbDownload.Minimum = 0;
            // A size of 0 gives a maximum of 1, and a total of 100 gives a range of 0 to 101.
            pbDownload.Maximum = (int) (size + 1);
            pbDownload.Value = 0;
        }));
    }

    public void SetTotalSize(long size)
    {
        _SetTotalSize(size);
        // Each new total re-enables Cancel, undoing an earlier DisableCancel.
        EnableCancel(true);
    }

    public void SetStatus(string status)
    {
        Invoke(new MethodInvoker(() =>
        {
            lCaption.Text = status;
            CenterCaption();
        }));
    }

    public void DisableCancel()
    {
        EnableCancel(false);
    }

    private void EnableCancel(bool enable)
    {
        if (btnCancel.InvokeRequired)
            Invoke(new MethodInvoker(() => { btnCancel.Enabled = enable; }));
        else
            btnCancel.Enabled = enable;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // The install stops only when it next reads this flag through SetReceivedSize or
        // AddReceivedSize.
        m_canContinue = false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        pbDownload = new GradientProgressBar();
        btnCancel = new FlatButton();
        lCaption = new Label();
        SuspendLayout();
        // 
        // pbDownload
        // 
        pbDownload.BackColor = Color.Black;
        pbDownload.ForeColor = Color.Black;
        pbDownload.Location = new Point(15, 30);
        pbDownload.Name = "pbDownload";
        pbDownload.Size = new Size(349, 19);
        pbDownload.TabIndex = 0;
        // 
        // btnCancel
        // 
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.ForeColor = Color.White;
        btnCancel.Location = new Point(282, 55);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(82, 21);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;
        // 
        // lCaption
        // 
        lCaption.AutoSize = true;
        lCaption.BackColor = Color.Transparent;
        lCaption.ForeColor = Color.White;
        lCaption.Location = new Point(15, 7);
        lCaption.Name = "lCaption";
        lCaption.Size = new Size(38, 15);
        lCaption.TabIndex = 2;
        lCaption.Text = "label1";
        // 
        // DownloadProgress
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(378, 87);
        ControlBox = false;
        Controls.Add(lCaption);
        Controls.Add(btnCancel);
        Controls.Add(pbDownload);
        FormBorderStyle = FormBorderStyle.None;
        Name = "DownloadProgress";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Downloading...";
        ResumeLayout(false);
        PerformLayout();
    }
}
