/*
 * Holds aircraft catalogue data: the simulator types an aircraft supports, its family and its
 * parent, plus names derived from a family list. Sim wraps a simulator entry whose integer ID is
 * cast to SimType. Name lookups search the installed or passed family list by FamilyID and fall
 * back to an empty string or null when nothing matches, while type-name lookups throw instead. The
 * copy constructor shares list references with its source.
 */
using System;
using System.Collections.Generic;

namespace Commands
{
    public class Sim : NamedItem<int>
    {
        public SimType Type { get { return (SimType)ID; } }

        // ID means internally used type.
        public Sim(int id, string name) : base(id, name) { }
    }

    public class AircraftBase : NamedItem<int>
    {
        public const int _no_parent = 0;
        public const int _no_family = -1;

        #region Properties

        /// <summary>
        /// Filled by callers after construction. An aircraft with no entries reports Active as
        /// false and cannot resolve TypeName.
        /// </summary>
        public List<Sim> SuitableSims { get; private set; }

        public SimType Type { get; protected set; }

        public int FamilyID { get; protected set; }

        #region Helping Properties

        public int ActualAvatarSize { get; set; }

        public List<AircraftFamily> Families { get; private set; } = new List<AircraftFamily>();

        public bool AvailableToSale { get; protected set; }

        public int ParentAircraft { get; protected set; }

        public string FamilyName
        {
            get
            {
                // Searches the installed Families, so it returns "" until InstallFamilies has
                // supplied a list containing FamilyID.
                foreach (var family in Families)
                {
                    if (family.ID == FamilyID)
                        return family.Name;
                }

                return "";
            }
        }

        /// <summary>
        /// Strips every "DORMELIA " occurrence, not only a leading one.
        /// </summary>
        public string PublicNameNoDORMELIA { get { return PublicName.Replace("DORMELIA ", ""); } }

        public string PublicName
        {
            get
            {
                // The family prefix is joined directly to Name with no separator. If no family
                // matches, the result is "" rather than the bare Name.
                foreach (var family in Families)
                {
                    if (family.ID == FamilyID)
                        return family.Prefix + Name;
                }

                return "";
            }
        }

        /// <summary>
        /// Throws when Type is not among SuitableSims, for example when Type is SimType.None and no
        /// sim has that type.
        /// </summary>
        public string TypeName { get { return GetTypeName(Type); } }

        public bool Active { get { return SuitableSims.Count > 0; } }

        #endregion

        #endregion

        #region Constructors/Destructor

        public AircraftBase(int id, string name, bool availableToSale, int familyID = _no_family, int parent = _no_parent,
                            SimType type = SimType.None) : base(id, name)
        {
            SuitableSims = new List<Sim>();
            Type = type;
            FamilyID = familyID;
            ParentAircraft = parent;
            AvailableToSale = availableToSale;
        }

        public bool Supported(SimType sim)
        {
            foreach (var s in SuitableSims)
                if (s.Type == sim)
                    return true;

            return false;
        }

        public string GetTypeName(SimType type)
        {
            foreach (var s in SuitableSims)
                if (s.Type == type)
                    return s.Name;

            throw new Exception("Invalid sim type: " + type.ToString());
        }

        public AircraftBase(AircraftBase other) : base(other.ID, other.Name)
        {
            FamilyID = other.FamilyID;
            Type = other.Type;
            // This is the same list object as in the source, so adding a sim to the copy also adds
            // it to the original.
            SuitableSims = other.SuitableSims;
            Families = other.Families; // The list is shared, not cloned
            AvailableToSale = other.AvailableToSale;
            ParentAircraft = other.ParentAircraft;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stores the passed list by reference, so later changes to it show up in FamilyName and
        /// PublicName.
        /// </summary>
        public void InstallFamilies(List<AircraftFamily> families)
        {
            Families = families;
        }

        /// <summary>
        /// Might return empty string which means no family name
        /// </summary>
        public string GetFamilyName(List<AircraftFamily> families)
        {
            foreach (var family in families)
                if (family.ID == FamilyID)
                    return family.Name;

            return "";
        }

        /// <summary>
        /// Might return null (if not found)
        /// </summary>
        public AircraftFamily GetFamily(List<AircraftFamily> families)
        {
            foreach (var ac in families)
                if (ac.ID == FamilyID)
                    return ac;

            return null;
        }

        #endregion
    }
}
