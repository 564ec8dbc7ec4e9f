using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    public class LiveryBase : AirlineBase
    {
        public int AircraftID { get; private set; }
        public string RegistrationNumber { get; protected set; } = "";
        public string PackageFolder
        {
            // Example: Name "ABC" with registration "X1" gives the folder "ABC-X1".
            get => Name + "-" + RegistrationNumber;
        }
        public bool Active
        {
            get;
            private set;
        }

        /// <summary>
        /// One slot per sim type: the value of the SimType is the slot index plus one, so None has
        /// no slot.
        /// </summary>
        string[] m_versions = new string[(int)SimType.END];
        public List<Sim> SuitableSims { get; private set; } = new List<Sim>();

        public LiveryBase() : base(0, "", 0, 0)
        {

        }
        public LiveryBase(int id, string name, int aircraftID, string regNum, int version, int airlineID, bool active) : base(id, name, version, airlineID)
        {
            AircraftID = aircraftID;
            RegistrationNumber = regNum;
            Active = active;
            string empty_v = Commands.Version.Empty().GetVersion();
            // Both slots start as "0.0.0" and never as null.
            SetPackageVersion(empty_v, SimType.MSFS2020);
            SetPackageVersion(empty_v, SimType.MSFS2024);
        }
        public LiveryBase(LiveryBase other) : base(other)
        {
            AircraftID = other.AircraftID;
            RegistrationNumber = other.RegistrationNumber;
            // The list object is shared with the source, not copied.
            SuitableSims = other.SuitableSims;
            Active = other.Active;
            SetPackageVersion(other.PackageVersion(SimType.MSFS2020), SimType.MSFS2020);
            SetPackageVersion(other.PackageVersion(SimType.MSFS2024), SimType.MSFS2024);
        }

        public string PackageVersion(SimType st)
        {
            // None returns empty and does not index the array, because None minus one is out of
            // range.
            if (st == SimType.None)
            {
                return "";
            }
            return m_versions[(int)st - 1];
        }
        public void SetPackageVersion(string value, SimType st)
        {
            if (st == SimType.None)
            {
                return;
            }
            m_versions[(int)st - 1] = value;
        }

        public override void Write(PacketMaker pm)
        {
            base.Write(pm);
            pm.Write(AircraftID);
            pm.Write(RegistrationNumber);
            pm.Write(Active);
            pm.Write(PackageVersion(SimType.MSFS2020));
            pm.Write(PackageVersion(SimType.MSFS2024));
            // Count first, then an ID and name pair per sim, as Read expects.
            pm.Write(SuitableSims.Count);
            // Write ID and Name of an aircraft's Sim object pair.
            foreach (var s in SuitableSims)
            {
                pm.Write(s.ID);
                pm.Write(s.Name);
            }
        }
        public override void Read(Socket s)
        {
            base.Read(s);
            AircraftID = SocketUtils.getInt(s);
            RegistrationNumber = PacketMaker.ReadString(s);
            Active = SocketUtils.GetBool(s);
            SetPackageVersion(PacketMaker.ReadString(s), SimType.MSFS2020);
            SetPackageVersion(PacketMaker.ReadString(s), SimType.MSFS2024);
            int cnt = SocketUtils.getInt(s);
            for (int i = 0; i < cnt; ++i)
            {
                int id = SocketUtils.getInt(s);
                string name = PacketMaker.ReadString(s);
                // Sims are appended without clearing, so reading into a used object keeps older
                // entries.
                SuitableSims.Add(new Sim(id, name));
            }
        }
    }
}
