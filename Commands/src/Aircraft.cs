/*
 * Represents a catalogue aircraft that carries a License. It reports whether that license is still
 * valid and merges incoming licenses aimed at either its own ID or its family ID. Clone makes a
 * copy for another sim type only when that type is listed in SuitableSims.
 */
using System;
using System.Collections.Generic;

namespace Commands
{
    public class Aircraft : AircraftBase
    {
        #region Properties

        public bool Licensed
        {
            get
            {
                // An infinite license counts as valid no matter its expiry date. Otherwise the
                // current UTC time is compared against ValidUntil, and ValidUntil itself still
                // counts as valid.
                if (License.Infinite)
                    return true;

                return (DateTime.UtcNow <= License.ValidUntil);
            }
        }

        public License License { get; private set; } = new License();

        #endregion

        #region Constructors

        public Aircraft(int id, string aircraftName, bool availableToSale, int familyID = _no_family, int parent = _no_parent,
                        SimType type = SimType.None) : base(id, aircraftName, availableToSale, familyID, parent, type) { }

        public Aircraft(AircraftBase other, SimType type = SimType.None) : base(other)
        {
            Type = type;
        }

        public Aircraft(AircraftBase other) : base(other)
        {
            Type = SimType.None;
        }

        public Aircraft(Aircraft other, SimType type = SimType.None) : base(other)
        {
            Type = type;
            License = other.License;
        }

        #endregion

        #region Methods

        public Aircraft Clone(SimType type)
        {
            // Returns null when no entry in SuitableSims has the requested type, so callers must
            // check the result.
            foreach (var s in SuitableSims)
                if (s.Type == type)
                    return new Aircraft(this, type);

            return null;
        }        

        public bool ApplyLicense(List<License> licenses, bool dropOldLicense = false)
        {   
            bool result = false;

            // Resetting to a fresh License first means the result reflects only the passed list.
            if (dropOldLicense)
                License = new License();

            // Every matching license is offered to Upgrade, not just the first one; the result is
            // true if at least one upgrade succeeded.
            foreach (var l in licenses)
            {
                if (l.ObjectID == ID || l.ObjectID == FamilyID)
                    if (License.Upgrade(l))
                        result = true;
            }

            return result;
        }

        public bool ApplyLicense(License license)
        {
            // Because && short-circuits, Upgrade is only attempted when the license's ObjectID
            // matches this aircraft or its family.
            return (((license.ObjectID == ID) || (license.ObjectID == FamilyID)) &&
                     License.Upgrade(license));
        }

        #endregion
    }
}
