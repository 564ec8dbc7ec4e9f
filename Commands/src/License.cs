using System;

namespace Commands
{
    public class License
    {
        /// <summary>
        /// 30 days is the line between a monthly and a yearly licence in Type.
        /// </summary>
        public const int _monthDays = 30;
        public const int _yearDays = 365;

        public int ObjectID { get; private set; }
        public bool Infinite { get; private set; }
        public DateTime ValidUntil { get; private set; }

        public ObjectType ObjectType { get => ObjectLicenses.GetType(ObjectID); }
        public bool Expired { 
            get
            {
                if (Infinite)
                {
                    return false;
                }
                // Compares against UTC, while Type compares against local DateTime.Today, so near
                // midnight the two can give different answers.
                return ValidUntil < DateTime.UtcNow;
            }
        }
        public LicenseType Type
        {
            get
            {
                if (Infinite)
                {
                    return LicenseType.Infinite;
                }
                try
                {
                    if (ValidUntil < DateTime.Today)
                    {
                        return LicenseType.None;
                    }
                    // Example: if ValidUntil is 20 days away the licence is Month; if it is 31
                    // days away it is Year.
                    if ((ValidUntil - DateTime.Today).Days <= _monthDays)
                    {
                        return LicenseType.Month;
                    }
                    return LicenseType.Year;
                }
                catch (Exception e)
                {
                    return LicenseType.None;
                }
            }
        }

        public License(int objectID, bool infinite, DateTime validUntil)
        {
            ObjectID = objectID;
            Infinite = infinite;
            ValidUntil = validUntil;
        }

        public License()
        {
            // -1 marks an unset licence; Upgrade copies all fields from the first licence it is
            // given.
            ObjectID = -1;
            Infinite = false;
            ValidUntil = DateTime.MinValue;
        }

        /// <summary>
        /// Upgrade this license with the given one - choose the longest one
        /// </summary>
        /// <param name="other">License used for upgrade</param>
        /// <returns>True if this license has been changed</returns>
        public bool Upgrade(License other)
        {
            // if this object is default created
            if (ObjectID == -1)
            {
                ObjectID = other.ObjectID;
                Infinite = other.Infinite;
                ValidUntil = other.ValidUntil;
                return true;
            }
            // different objects
            if (ObjectID != other.ObjectID)
            {
                return false;
            }
            // current license is infinite
            if (Infinite)
            {
                return false;
            }
            // given license is infinite - set it that way
            if (other.Infinite)
            {
                Infinite = true;
            }
            // infinite - no need to change anything in this license
            if (Infinite)
            {
                return true;
            }
            // other one is longer
            if (ValidUntil < other.ValidUntil)
            {
                ValidUntil = other.ValidUntil;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Is other license a longer license related to the same object
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Longer(License other)
        {
            if (ObjectID != other.ObjectID)
            {
                return false;
            }
            if (Infinite)
            {
                return false;
            }
            if (other.Infinite)
            {
                return true;
            }
            return other.ValidUntil > ValidUntil;
        }
    }
}
