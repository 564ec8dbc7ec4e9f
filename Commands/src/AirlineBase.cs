using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Base class for all objects related to airlines
    /// </summary>
    public class AirlineBase : NamedItem<int>
    {
        #region Constructors
        /// <summary>
        /// Constructs object
        /// </summary>
        /// <param name="id">ID of the object</param>
        /// <param name="name">Name of the object</param>
        /// <param name="version">Version of the object</param>
        /// <param name="airlineID">ID of the object's owner</param>
        public AirlineBase(int id, string name, int version, int airlineID) : base(id, name)
        {
            AirlineID = airlineID;
            Version = version;
        }
        /// <summary>
        /// Copy contructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public AirlineBase(AirlineBase other) : base(other)
        {
            Version = other.Version;
            AirlineID = other.AirlineID;
        }
        #endregion

        public int Version { get; protected set; }
        public int AirlineID { get; protected set; }

        /// <summary>
        /// The field order here must match Read; derived classes add their fields after these.
        /// </summary>
        public virtual void Write(PacketMaker pm)
        {
            pm.Write(ID);
            pm.Write(Name);
            pm.Write(Version);
            pm.Write(AirlineID);
        }
        public virtual void Read(Socket s)
        {
            ID = SocketUtils.getInt(s);
            Name = PacketMaker.ReadString(s);
            Version = SocketUtils.getInt(s);
            AirlineID = SocketUtils.getInt(s);
        }
    }
}
