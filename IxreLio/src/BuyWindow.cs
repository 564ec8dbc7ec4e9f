using Commands;
using IxreLio.Controls;
using IxreLio.Pages;
using IxreLio.Payment;
using IxreLio.Properties;

namespace IxreLio
{
    /// <summary>
    /// The purchase dialog: shows the order and hands it to the payment service. The licence
    /// itself arrives later from the server, which the launcher polls after this dialog.
    /// </summary>
    public class BuyWindow : Form
    {
        private readonly int m_objectID;
        private readonly string m_mail;
        private readonly LicenseType m_license;
        private readonly StorePage.PaymentType m_payment;
        private readonly Label lOrder = new Label();
        private readonly Label lResult = new Label();
        private readonly FlatButton btnPay = new FlatButton();
        private readonly FlatButton btnClose = new FlatButton();

        public PaymentStatus Result { get; private set; } = PaymentStatus.Unpaid;

        public BuyWindow(int objectID, string mail, LicenseType license, StorePage.PaymentType payment)
        {
            m_objectID = objectID;
            m_mail = mail;
            m_license = license;
            m_payment = payment;

            Text = Resources.IxreLio;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            BackColor = DORMELIASettings.AppearanceSettings.MainWndColor;
            ClientSize = new Size(420, 180);

            lOrder.ForeColor = lResult.ForeColor = Color.White;
            lOrder.Font = DORMELIAFonts.Reg12;
            lResult.Font = DORMELIAFonts.Bold12;
            lOrder.Bounds = new Rectangle(15, 15, 390, 90);
            lResult.Bounds = new Rectangle(15, 105, 390, 25);
            lOrder.Text = Resources.SelectPurchaseOptions + "\n#" + objectID + ", " + license + "\n" + payment + "\n" + mail;

            btnPay.Text = Resources.Buy;
            btnClose.Text = Resources.Close;
            btnPay.Font = btnClose.Font = DORMELIAFonts.Bold12;
            btnPay.Bounds = new Rectangle(180, 140, 110, 28);
            btnClose.Bounds = new Rectangle(295, 140, 110, 28);
            btnPay.Click += BtnPay_Click;
            btnClose.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { lOrder, lResult, btnPay, btnClose });
        }

        private void BtnPay_Click(object sender, EventArgs e)
        {
            Result = PaymentService.Checkout(m_objectID, m_mail, m_license, m_payment.ToString());
            lResult.Text = Result == PaymentStatus.Paid ? Resources.PaymentDone : Resources.PaymentNotDone;
            btnPay.Enabled = false;
        }
    }
}
