// Stand-in for the payment service behind the launcher's purchase dialog (BuyWindow). Billing is
// not rebuilt: every order is answered unpaid, so no purchase ever completes and no licence
// follows from it. Only a test's own call may set another answer.
using Commands;

namespace IxreLio.Payment
{
    public enum PaymentStatus
    {
        Unpaid,
        Paid
    }

    public static class PaymentService
    {
        /// <summary>
        /// The answer every order gets; a test may change it for its own run.
        /// </summary>
        public static PaymentStatus Answer { get; set; } = PaymentStatus.Unpaid;

        /// <summary>
        /// The orders handed over, newest last.
        /// </summary>
        public static List<string> Orders { get; } = new List<string>();

        public static PaymentStatus Checkout(int objectID, string mail, LicenseType license, string paymentType)
        {
            lock (Orders)
                Orders.Add(objectID + " " + mail + " " + license + " " + paymentType);
            return Answer;
        }
    }
}
