/*
 * Combines a wide action button and a square delete button into one control whose look follows a
 * PackageStatus. All settings reach the two child buttons only through DORMELIAButton_Resize. That
 * method runs on Resize and from SetState, Enable and Disable, so changing a property alone does
 * not redraw anything. Get picks the action button's image and colors: the disabled look comes
 * first, then the stored status. A click on the action button raises OnDownload or OnUpdate
 * depending on the status, and a click on the delete button raises OnDelete.
 */
using IxreLio.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxreLio.DORMELIAUpdateChain;
using static IxreLio.Controls.DORMELIAButton;

namespace IxreLio.Controls
{
    [ToolboxItem(true)]
    public partial class DORMELIAButton : UserControl
    {
        private const string _catActual = "DORMELIA Button Actual Appearance";
        private const string _catUpdate = "DORMELIA Button Update Appearance";
        private const string _catDownload = "DORMELIA Button Download Appearance";
        private const string _catDelete = "DORMELIA Button Delete Appearance";
        private const string _catCommon = "DORMELIA Button Appearance";

        /// <summary>
        /// Holds the image and three state colors for btnAction, filled in by Get for the current
        /// status and Enabled value.
        /// </summary>
        private struct ActionButtonData
        {
            public Image Image { get; set; }
            public Color Main { get; set; }
            public Color MouseOver { get; set; }
            public Color MouseDown { get; set; }
        }

        /// <summary>
        /// Decides both the action button's look and which event its click raises; it changes only
        /// through SetState.
        /// </summary>
        private PackageStatus m_status;

        /// <summary>
        /// Read once at the end of the constructor; setting it later has no visible effect, so use
        /// SetState to change the shown state.
        /// </summary>
        [Browsable(true)]
        [Category(_catCommon)]
        public PackageStatus InitialState { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public int ImageHeightGap { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public int ImageTextGap { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public int ImageWidthGap { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public Font ButtonFont { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public Color EnabledTextColor { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public Color DisabledTextColor { get; set; }
        [Browsable(true)]
        [Category(_catCommon)]
        public Color DisabledButtonColor { get; set; }
        /// <summary>
        /// Has no backing field: the text lives in btnAction.Text itself.
        /// </summary>
        [Browsable(true)]
        [Category(_catCommon)]
        public string ButtonText { get => btnAction.Text; set => btnAction.Text = value; }
        [Browsable(true)]
        [Category(_catDelete)]
        public Image DeleteImage { get; set; }
        [Browsable(true)]
        [Category(_catDelete)]
        public Color DeleteMainColor { get; set; }
        [Browsable(true)]
        [Category(_catDelete)]
        public Color DeleteMouseOverColor { get; set; }
        [Browsable(true)]
        [Category(_catDelete)]
        public Color DeleteMouseDownColor { get; set; }
        [Browsable(true)]
        [Category(_catDelete)]
        public int DeleteImageGap { get; set; }
        [Browsable(true)]
        [Category(_catDownload)]
        public Image DownloadImage { get; set; }
        [Browsable(true)]
        [Category(_catDownload)]
        public Color DownloadMainColor { get; set; }
        [Browsable(true)]
        [Category(_catDownload)]
        public Color DownloadMouseOverColor { get; set; }
        [Browsable(true)]
        [Category(_catDownload)]
        public Color DownloadMouseDownColor { get; set; }
        [Browsable(true)]
        [Category(_catActual)]
        public Image ActualImage { get; set; }
        [Browsable(true)]
        [Category(_catActual)]
        public Color ActualMainColor { get; set; }
        [Browsable(true)]
        [Category(_catActual)]
        public Color ActualMouseOverColor { get; set; }
        [Browsable(true)]
        [Category(_catActual)]
        public Color ActualMouseDownColor { get; set; }
        [Browsable(true)]
        [Category(_catUpdate)]
        public Image UpdateImage { get; set; }
        [Browsable(true)]
        [Category(_catUpdate)]
        public Color UpdateMainColor { get; set; }
        [Browsable(true)]
        [Category(_catUpdate)]
        public Color UpdateMouseOverColor { get; set; }
        [Browsable(true)]
        [Category(_catUpdate)]
        public Color UpdateMouseDownColor { get; set; }

        public delegate void _OnClick();
        /// <summary>
        /// Each event starts with an empty handler, so raising it without a null check works even
        /// when nobody has subscribed.
        /// </summary>
        public event _OnClick OnDownload = () => { };
        public event _OnClick OnUpdate = () => { };
        public event _OnClick OnDelete = () => { };

        public DORMELIAButton()
        {
            ButtonFont = new Font(new FontFamily("Segoe UI"), 12);
            EnabledTextColor = Color.White;
            DisabledTextColor = Color.Green;
            DisabledButtonColor = Color.Gray;
            ImageHeightGap = 10;
            ImageTextGap = 10;
            DeleteImageGap = 5;
            ImageWidthGap = -1;
            InitialState = PackageStatus.NeedUpdate;

            ActualImage = Resources.Actual;     
            ActualMainColor = Color.Blue;
            ActualMouseOverColor = Color.Blue;
            ActualMouseDownColor = Color.Blue;

            DownloadImage = Resources.Download;
            DownloadMainColor = Color.Gray;
            DownloadMouseOverColor = Color.LightGray;
            DownloadMouseDownColor = Color.DarkGray;

            UpdateImage = Resources.Update;
            UpdateMainColor = Color.Orange;
            UpdateMouseOverColor = Color.Yellow;
            UpdateMouseDownColor = Color.DarkOrange;

            DeleteImage = Resources.Delete;
            DeleteMainColor = Color.Red;
            DeleteMouseOverColor = Color.IndianRed;
            DeleteMouseDownColor = Color.DarkRed;

            ImageHeightGap = 10;
            ImageTextGap = 10;
            ImageWidthGap = -1;

            // Must run before the Resize hookup and SetState, because both use btnDelete and
            // btnAction, which this call creates.
            InitializeComponent();
            Resize += DORMELIAButton_Resize;
            SetState(InitialState);
        }

        /// <summary>
        /// Stores the status and reapplies layout and colors at once, without waiting for a resize.
        /// </summary>
        public void SetState(PackageStatus status)
        {
            m_status = status;
            DORMELIAButton_Resize(this, null);
        }

        /// <summary>
        /// Being disabled overrides every status: the button gets no image and DisabledButtonColor
        /// for all three colors. Actual and any unlisted status share the same look.
        /// </summary>
        private ActionButtonData Get()
        {
            var data = new ActionButtonData();
            if (!Enabled)
            {
                data.Image = null;
                data.Main = DisabledButtonColor;
                data.MouseOver = DisabledButtonColor;
                data.MouseDown = DisabledButtonColor;
                return data;
            }

            switch (m_status)
            {
                case PackageStatus.NeedInstall:
                    data.Image = DownloadImage;
                    data.Main = DownloadMainColor;
                    data.MouseOver = DownloadMouseOverColor;
                    data.MouseDown = DownloadMouseDownColor;
                    break;
                case PackageStatus.NeedUpdate:
                    data.Image = UpdateImage;
                    data.Main = UpdateMainColor;
                    data.MouseOver = UpdateMouseOverColor;
                    data.MouseDown = UpdateMouseDownColor;
                    break;
                case PackageStatus.Actual:
                default:
                    data.Image = ActualImage;
                    data.Main = ActualMainColor;
                    data.MouseOver = ActualMouseOverColor;
                    data.MouseDown = ActualMouseDownColor;
                    break;
            }

            return data;
        }

        /// <summary>
        /// Applies every public setting to both child buttons, so call it after changing any of
        /// them. The delete button's Visible must be set before btnAction's width, which depends on
        /// it. With the designer size of 118x18, the delete button becomes 18x18 and btnAction gets
        /// 118-18 = 100, or the full 118 when the delete button is hidden.
        /// </summary>
        private void DORMELIAButton_Resize(object sender, EventArgs e)
        {
            btnDelete.Width = Height;
            btnDelete.Height = Height;
            btnDelete.Image = DeleteImage;
            btnDelete.ImageHeightGap = DeleteImageGap;
            btnDelete.Text = "";
            btnDelete.ImageTextGap = 0;
            // There is nothing to delete before installation, and a disabled control shows no
            // delete button.
            btnDelete.Visible = Enabled && m_status != PackageStatus.NeedInstall;
            
            btnDelete.MainColor = DeleteMainColor;
            btnDelete.MouseDownColor = DeleteMouseDownColor;
            btnDelete.MouseOverColor = DeleteMouseOverColor;
            btnDelete.DisabledColor = DisabledButtonColor;

            btnAction.Width = btnDelete.Visible ? Width - btnDelete.Width : Width;
            btnAction.ImageHeightGap = ImageHeightGap;
            btnAction.ImageTextGap = ImageTextGap;
            btnAction.ImageWidthGap = ImageWidthGap;
            btnAction.Text = ButtonText;
            btnAction.Font = ButtonFont;

            var appearance = Get();
            btnAction.Image = appearance.Image;
            btnAction.MainColor = appearance.Main;
            btnAction.MouseDownColor = appearance.MouseDown;
            btnAction.MouseOverColor = appearance.MouseOver;
            btnAction.EnabledTextColor = EnabledTextColor;
            btnAction.DisabledTextColor = DisabledTextColor;
            btnAction.DisabledColor = DisabledButtonColor;

            // Called only after all the image, color and text values have been assigned.
            btnDelete.UpdateState();
            btnAction.UpdateState();
        }

        /// <summary>
        /// Adds the action image, one gap, the measured text width and the delete image, plus three
        /// more gaps as padding. For example, with ImageTextGap 10, 16-pixel images and 50-pixel
        /// text: 16+10+50+16+30 = 122. The cast to int drops the fractional part of the measured
        /// width.
        /// </summary>
        public int GetMinimalWidth()
        {
            // The Graphics object is used only to measure text and is disposed when the method
            // returns.
            using var g = CreateGraphics();
            var textSize = (int)g.MeasureString(ButtonText, ButtonFont).Width;
            return btnAction.GetImageSize() + ImageTextGap + textSize + btnDelete.GetImageSize() + 3 * ImageTextGap;
        }

        /// <summary>
        /// In the Actual state, or any other status, a click raises no event.
        /// </summary>
        private void btnAction_Click(object sender, EventArgs e)
        {
            switch (m_status)
            {
                case PackageStatus.NeedInstall:
                    OnDownload();
                    break;
                case PackageStatus.NeedUpdate:                  
                    OnUpdate();
                    break;
                default:
                    break;
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            OnDelete();
        }

        /// <summary>
        /// Enabled feeds Get and the delete button's visibility, so the appearance is rebuilt right
        /// after the change.
        /// </summary>
        public void Disable()
        {
            Enabled = false;
            DORMELIAButton_Resize(this, null);
        }

        /// <summary>
        /// Rebuilds the appearance the same way as Disable, bringing back the status colors and the
        /// delete button.
        /// </summary>
        public void Enable()
        {
            Enabled = true;
            DORMELIAButton_Resize(this, null);
        }
    }
}
