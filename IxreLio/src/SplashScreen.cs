using IxreLio.Controls;
using IxreLio.Properties;

namespace IxreLio;

/// <summary>
/// Displays a dialog with a logo while the launcher loads
/// </summary>
public class SplashScreen : Form
{
    public SplashScreen()
    {
        InitializeComponent();
        lStatus.Font = DORMELIAFonts.Reg14;
        lStatus.Text = "M"; // Set the label to a string with descenders
        // With the designer's 25 px label this would be 337 + 50 = 387.
        Height = pbStartLogo.Height + lStatus.Height * 2; // Set the forms height to include some space below the label
    }

    /// <summary>
    /// Sets the status text and centers it in the dialog.
    /// If you set the text property directly it isn't centered correctly, because autosize doesn't take effect.
    /// Should be executed on the ui thread
    /// </summary>
    /// <param name="text"></param>
    private void SetStatusAndArrange(string text)
    {
        // The text is set before Width is read, because AutoSize only resizes the label once the
        // text changes.
        lStatus.Text = text;
        Point p = lStatus.Location;
        // Places the label half its own height below the logo. With a 25 px label that is 337 + 12
        // = 349.
        p.Y = pbStartLogo.Height + lStatus.Height / 2;
        // Centers the label horizontally. With a width of 63 that is (600 - 63) / 2 = 268.
        p.X = (Width - lStatus.Width) / 2;
        lStatus.Location = p;
    }

    /// <summary>
    /// Asks a yes/no question in a message box
    /// </summary>
    /// <returns></returns>
    public DialogResult Query(string query)
    {
        // Invoke is synchronous, so retVal is assigned before the method returns. It stays None
        // only if no message box was shown.
        DialogResult retVal = DialogResult.None;
        // Marshals to the UI thread when the call comes from the loader thread. The caller blocks
        // until the user answers.
        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(() =>
            {
                retVal = MessageBox.Show(query, Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }));
        }
        else
        {
            retVal = MessageBox.Show(query, Resources.IxreLio, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        return retVal;
    }

    public void Error(string error)
    {
        if (InvokeRequired)
            Invoke(new MethodInvoker(() =>
            {
                MessageBox.Show(error, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        else
        {
            MessageBox.Show(error, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public void Info(string info)
    {
        if (InvokeRequired)
            Invoke(new MethodInvoker(() =>
            {
                MessageBox.Show(info, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        else
        {
            MessageBox.Show(info, Resources.IxreLio, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Set the status
    /// </summary>
    /// <param name="text"></param>
    public void SetStatus(string text)
    {
        // Safe to call from any thread. Off the UI thread, the update and centering run through
        // the label's Invoke.
        if (lStatus.InvokeRequired)
            lStatus.Invoke(new MethodInvoker(() => { SetStatusAndArrange(text); }));
        else
            SetStatusAndArrange(text);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    private PictureBox pbStartLogo;
    private Label lStatus;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        pbStartLogo = new PictureBox();
        lStatus = new Label();
        ((System.ComponentModel.ISupportInitialize) pbStartLogo).BeginInit();
        SuspendLayout();
        // 
        // pbStartLogo
        // 
        pbStartLogo.Dock = DockStyle.Top;
        pbStartLogo.Image = Resources.LauncherStart;
        pbStartLogo.Location = new Point(0, 0);
        pbStartLogo.Name = "pbStartLogo";
        pbStartLogo.Size = new Size(600, 337);
        pbStartLogo.SizeMode = PictureBoxSizeMode.StretchImage;
        pbStartLogo.TabIndex = 0;
        pbStartLogo.TabStop = false;
        // 
        // lStatus
        // 
        lStatus.AutoSize = true;
        lStatus.BackColor = Color.Transparent;
        lStatus.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
        lStatus.ForeColor = Color.White;
        lStatus.Location = new Point(291, 381);
        lStatus.Name = "lStatus";
        lStatus.Size = new Size(63, 25);
        lStatus.TabIndex = 1;
        lStatus.Text = "label1";
        // 
        // SplashScreen
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.Black;
        ClientSize = new Size(600, 437);
        ControlBox = false;
        Controls.Add(lStatus);
        Controls.Add(pbStartLogo);
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SplashScreen";
        StartPosition = FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize) pbStartLogo).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
