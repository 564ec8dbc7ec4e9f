/*
 * Describes an aircraft family: a display prefix, a purchase name and a price for each license
 * duration, all set once through the constructor. Price picks the price that matches a license
 * type.
 */
namespace Commands
{
    public class AircraftFamily
    {
        #region Properties

        /// <summary>
        /// Removes every "DORMELIA " occurrence from the purchase name.
        /// </summary>
        public string PurchaseNameNoDORMELIA { get { return PurchaseName.Replace("DORMELIA ", ""); } }

        /// <summary>
        /// -1 is the default for the ID and every price field.
        /// </summary>
        public int ID { get; private set; } = -1;

        public string Name { get; private set; } = "";

        public string Prefix { get; private set; } = "";

        public string PurchaseName { get; private set; } = "";

        public int PriceMonth { get; private set; } = -1;

        public int PriceYear { get; private set; } = -1;

        public int PriceInfinite { get; private set; } = -1;

        #endregion

        #region Constructors

        public AircraftFamily(int id, string name, string prefix, string purchaseName,
                            int priceMonth, int priceYear, int priceInfinite)
        {
            ID = id;
            Name = name;
            Prefix = prefix;
            PurchaseName = purchaseName;
            PriceMonth = priceMonth;
            PriceYear = priceYear;
            PriceInfinite = priceInfinite;
        }

        #endregion

        #region Method

        /// <summary>
        /// For example, LicenseType.Year returns PriceYear. Any value other than Month, Year or
        /// Infinite yields -1.
        /// </summary>
        public int Price(LicenseType lt)
        {
            switch (lt)
            {
                case LicenseType.Month : return PriceMonth;
                case LicenseType.Year : return PriceYear;
                case LicenseType.Infinite : return PriceInfinite;
                default : 
                    return -1;
            }
        }

        #endregion
    }
}
