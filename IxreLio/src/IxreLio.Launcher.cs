/*
 * Holds the launcher's shared state as properties and turns the Products and Support tabs on or
 * off depending on whether any licensed aircraft is installed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Commands;

namespace IxreLio
{
    public partial class IxreLio
    {
        public UMConnection UMC { get; private set; }
        public Settings Settings { get; private set; }
        public bool UpdateRequired { get; private set; }
        public string Package { get; private set; }
        /// <summary>
        /// Aircrafts holds the server's list; SimAircrafts holds per-sim copies of it, which the
        /// update chain and the UI use.
        /// </summary>
        public List<Aircraft> Aircrafts { get; set; }
        public List<Aircraft> SimAircrafts { get; private set; }
        private AircraftModule AircraftModule { get; set; }
        public UpdateChain UpdateChain { get; set; }
        public bool CanBuyLicense { get; private set; }
        
        public void UpdateMainMenu()
        {
            bool anyFamilyInstalled = false;
            // Stops at the first aircraft with a known license that is installed; otherwise both
            // tabs stay disabled.
            foreach (Aircraft fa in SimAircrafts)
            {
                if (fa.License != LicenseType.Unknown)
                {
                    if (IsAircraftInstalled(fa))
                    {
                        anyFamilyInstalled = true;
                        break;
                    }
                }
            }
            btnProducts.Enabled = anyFamilyInstalled;
            btnSupport.Enabled = anyFamilyInstalled;
        }
    }
}
