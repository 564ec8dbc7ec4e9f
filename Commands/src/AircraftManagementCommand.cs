/*
 * Defines aircraft-related network commands and the wire format of the full aircraft catalogue.
 * Each command's Send first has its base write the base fields without sending, then appends its
 * own fields and sends the packet. Load reads the fields back in the same order, so the field
 * order is the protocol. GetAllAircraftDataCmd serialises aircraft, families, licenses and,
 * optionally, sounds and liveries. Its Get overloads clear the caller's lists and refill them in
 * the order Send wrote them. Duration and ObjectLicenses are small helpers for duration words and
 * per-object price lists.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    public static class Duration
    {
        #region Properties

        public static string Infinite { get { return "infinite"; } }

        public static string Year { get { return "year"; } }

        public static string Month { get { return "month"; } }

        #endregion

        #region Method

        /// <summary>
        /// Maps a license type to its duration word; any other value gives an empty string.
        /// </summary>
        public static string Convert(LicenseType lt)
        {
            switch(lt)
            {
                case LicenseType.Infinite : return Infinite;
                case LicenseType.Year : return Year;
                case LicenseType.Month : return Month;
                default : return "";
            }
        }

        #endregion
    }

    /// <summary>
    /// Groups the license offers for one object ID. The ID's range decides whether the object is a
    /// family or an aircraft.
    /// </summary>
    public class ObjectLicenses
    {
        #region Struct License

        public struct License
        {
            #region Properties

            public LicenseType Type { get; set; }

            public double Price { get; set; }

            #endregion

            #region Constructor

            public License(LicenseType type, double price)
            {
                Type = type;
                Price = price;
            }

            #endregion
        }

        #endregion

        #region Consts

        private const int _min_family_id = 10000;
        public const int _invalid_object_id = -1;

        #endregion

        #region Static Methods

        /// <summary>
        /// IDs from 10000 upward are families and lower ones are aircraft: 10000 gives Family, 9999
        /// gives Aircraft, and -1 (_invalid_object_id) also gives Aircraft.
        /// </summary>
        public static ObjectType GetType(int objectID)
        {
            return ((objectID >= _min_family_id) ? ObjectType.Family : ObjectType.Aircraft);
        }

        #endregion

        #region Properties

        public int ObjectID { get; set; }

        /// <summary>
        /// Computed on every read, so changing ObjectID also changes Type.
        /// </summary>
        public ObjectType Type { get { return (GetType(ObjectID)); } }

        public List<License> Licenses { get; private set; }

        #endregion

        #region Constructors

        public ObjectLicenses(int objectID)
        {
            ObjectID = objectID;
            Licenses = new List<License>();
        }

        #endregion
    }

    public class AircraftManagementCommand : CommandHeader
    {
        #region Consts

        /// <summary>
        /// Indices into the values carried by a GetDoubleException, which Load uses when the two
        /// fields cannot be read the normal way.
        /// </summary>
        private const int _aid_pos = 0;
        private const int _type_pos = 1;

        #endregion

        #region Properties

        public int AircraftID { get; protected set; }

        public SimType Type { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes account and device data to the base header. The overload below sets only the
        /// command and the aircraft ID, and leaves Type as SimType.None.
        /// </summary>
        protected AircraftManagementCommand(Command cmd, string mail, string deviceID, int aircraftID, SimType type,
                                           Socket s, Random jg) : base(cmd, mail, deviceID, s, jg)
        {
            AircraftID = aircraftID;
            Type = type;
        }

        protected AircraftManagementCommand(Command cmd, int aircraftID, Socket s) : base(cmd, s)
        {
            AircraftID = aircraftID;
            Type = SimType.None;
        }

        public AircraftManagementCommand(AircraftManagementCommand other, Socket s, Random jg) : base(other, s, jg)
        {
            AircraftID = other.AircraftID;
            Type = other.Type;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads one byte from the given socket and casts it to a result code without checking that
        /// the value is defined.
        /// </summary>
        public AircraftManagementResult AMR(Socket s)
        {
            return (AircraftManagementResult)SocketUtils.GetByte(s);
        }

        public AircraftManagementResult AMR()
        {
            return (AMR(Socket));
        }

        /// <summary>
        /// Counterpart of AMR: sends the result code as a single status byte.
        /// </summary>
        public void SendResult(AircraftManagementResult amr)
        {
            SendStatus((byte)amr);
        }

        public override void Send(bool immediately = true)
        {
            // Passing false makes the base write its header into the stream without sending, so
            // the aircraft ID and type go out in the same packet.
            base.Send(false);

            // The ID is written as a double and the type as one byte; Load reads them back in this
            // order.
            writer.Write((double)AircraftID);
            writer.Write((byte)Type);

            // Subclasses pass false here so they can append further fields before sending the
            // packet themselves.
            if (immediately)
                SendPacket();
        }

        public override void Load()
        {
            base.Load();

            // Version dependency
            try
            {
                AircraftID = SocketUtils.getInt(Socket);
                Type = (SimType)SocketUtils.GetByte(Socket);
            }
            catch (SocketUtils.GetDoubleException ex)
            {
                // If the read fails with a GetDoubleException reporting exactly two received
                // values, those two values become the aircraft ID and type. Any other count
                // rethrows the exception.
                if (ex.Received != 2)
                    throw;

                AircraftID = ex.Data[_aid_pos];
                Type = (SimType)ex.Data[_type_pos];
            }
        }

        #endregion
    }

    /// <summary>
    /// Asks about an aircraft package version by appending the caller's local version string after
    /// the aircraft ID and type.
    /// </summary>
    public class CheckAircraftVersionCmd : AircraftManagementCommand
    {
        #region Properties

        public string LocalVersion { get; protected set; }

        #endregion

        #region Constructors

        public CheckAircraftVersionCmd(string mail, string deviceID, int aircraftID, SimType type, string localVersion,
                                        Socket s, Random jg) : base(Command.CheckAircraftVersion, mail, deviceID, aircraftID,
                                                                    type, s, jg)
        {
            LocalVersion = localVersion;
        }

        // Only to send
        protected CheckAircraftVersionCmd(Socket s) : base(Command.CheckAircraftVersion, 0, s)
        {
            LocalVersion = "";
        }

        #endregion

        #region Methods

        public override void Send(bool immediately = true)
        {
            base.Send(false);

            // The version string follows the base fields, and Load reads it last to match.
            Write(LocalVersion, true);

            SendPacket();
        }

        public override void Load()
        {
            base.Load();

            LocalVersion = this.ReadString(true);
        }

        #endregion
    }

    /// <summary>
    /// Base for aircraft downloads: once the command has been exchanged, Download streams the file
    /// from the same socket.
    /// </summary>
    public class DownloadAircraftBaseCmd : AircraftManagementCommand
    {
        #region Constructors

        protected DownloadAircraftBaseCmd(Command cmd, string mail, string deviceID, int aircraftID, SimType type,
                                        Socket s, Random jg) : base(cmd, mail, deviceID, aircraftID, type, s, jg) { }

        // Only to send
        protected DownloadAircraftBaseCmd(Command cmd, Socket s) : base(cmd, 0, s) { }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the received bytes to target and reports progress to updater when one is given.
        /// </summary>
        public void Download(string target, IUpdater? updater = null)
        {
            DownloadUtils.Download(target, Socket, updater);
        }

        #endregion
    }

    public class DownloadAircraftCmd : DownloadAircraftBaseCmd
    {
        #region Constructors

        public DownloadAircraftCmd(string mail, string deviceID, int aircraftID, SimType type,
                                   Socket s, Random jg) : base(Command.DownloadAircraft, mail, deviceID,
                                                               aircraftID, type, s, jg)
        { }

        public DownloadAircraftCmd(Socket s) : base(Command.DownloadAircraft, s)
        { }

        #endregion
    }

    public class DownloadAircraftGsxCmd : DownloadAircraftBaseCmd
    {
        #region Constructors

        public DownloadAircraftGsxCmd(string mail, string deviceID, int aircraftID, SimType type,
                                   Socket s, Random jg) : base(Command.DownloadAircraftGsx, mail, deviceID,
                                                               aircraftID, type, s, jg)
        { }

        protected DownloadAircraftGsxCmd(Socket s) : base(Command.DownloadAircraftGsx, s)
        { }

        #endregion
    }

    /// <summary>
    /// Requests the whole catalogue. The socket-only constructor turns off device ID encryption for
    /// the header.
    /// </summary>
    public class GetAllAircraftDataCmd : CommandHeader
    {
        #region Constructors

        public GetAllAircraftDataCmd(string mail, string deviceID, Socket s, Random jg) :
                        base(Command.GetAllAircraftData, mail, deviceID, s, jg)
        { }

        // Only to send
        public GetAllAircraftDataCmd(Socket s) : base(Command.GetAllAircraftData, s)
        {
            EncryptDeviceID = false;
        }

        #endregion

        #region Methods

        public SystemManagementCommands.SMCStatus SMC()
        {
            return ((SystemManagementCommands.SMCStatus)GetStatus());
        }

        public void SendResult(SystemManagementCommands.SMCStatus status)
        {
            SendStatus((byte)status);
        }

        public void Send(List<Aircraft> aircrafts, List<AircraftFamily> families, List<ObjectLicenses> licenses)
        {
            // ResetStream drops anything written earlier, so the packet holds only these lists.
            // The order aircraft, families, licenses must match Get.
            ResetStream();

            Send(aircrafts);
            Send(families);
            Send(licenses);

            SendPacket();
        }

        public void Get(List<Aircraft> aircrafts, List<AircraftFamily> families, List<ObjectLicenses> licenses)
        {
            // Passes null loggers, so nothing is logged.
            Get(aircrafts, null);
            Get(families, null);
            Get(licenses, null);
        }

        public void Send(List<Aircraft> aircrafts, List<AircraftFamily> families, List<ObjectLicenses> licenses,
                         List<LiveryBase> liveries, List<AirlineSounds> sounds)
        {
            ResetStream();

            Send(aircrafts);
            Send(families);
            Send(licenses);
            // In this overload sounds are written before liveries, and the logging Get reads them
            // back in that same order.
            Send(sounds);
            Send(liveries);

            SendPacket();
        }

        #region With Logger

        /// <summary>
        /// Each list is cleared and refilled from the socket. A failure while reading one of the
        /// first four lists propagates. A failure while reading liveries is logged and reported as
        /// LiveriesCollectionFailed, leaving the earlier lists filled.
        /// </summary>
        public AircraftDataCollectionResult Get(List<Aircraft> aircrafts, List<AircraftFamily> families, List<ObjectLicenses> licenses,
                         List<LiveryBase> liveries, List<AirlineSounds> sounds, ILogger? logger = null)
        {
            Get(aircrafts, logger);
            Get(families, logger);
            Get(licenses, logger);
            Get(sounds, logger);
            try
            {
                Get(liveries, logger);
            }
            catch(Exception ex)
            {
                if (logger != null)
                    logger.Log("Get liveries failed", ex);

                return AircraftDataCollectionResult.LiveriesCollectionFailed;
            }

            return AircraftDataCollectionResult.Collected;
        }

        private void Get(List<LiveryBase> liveries, ILogger? logger)
        {
            if (logger != null)
                logger.Log("Get liveries");

            // Clearing first means a failed read leaves only the liveries that were read before
            // the error.
            liveries.Clear();

            int count = SocketUtils.getInt(Socket);
            if (logger != null)
                logger.Log("Liveries count = " + count.ToString());

            for (int i = 0; i < count; i++)
            {
                LiveryBase livery = new LiveryBase();

                livery.Read(Socket);

                liveries.Add(livery);

                if (logger != null)
                    logger.Log("Livery " + livery.Name + " got");
            }
        }

        private void Get(List<AircraftFamily> families, ILogger? logger)
        {
            if (logger != null)
                logger.Log("Get families");

            families.Clear();

            // Each family record is an ID, three strings and three prices, read in the
            // constructor's parameter order.
            int size = SocketUtils.getInt(Socket);
            if (logger != null)
                logger.Log("Families count = " + size.ToString());

            for (int i = 0; i < size; i++)
            {
                int id = SocketUtils.getInt(Socket);
                string name = this.ReadString(true);
                string prefix = this.ReadString(true);
                string purchaseName = this.ReadString(true);
                int priceMonth = SocketUtils.getInt(Socket);
                int priceYear = SocketUtils.getInt(Socket);
                int priceInfinite = SocketUtils.getInt(Socket);

                families.Add(new AircraftFamily(id, name, prefix, purchaseName, priceMonth, priceYear, priceInfinite));

                if (logger != null)
                    logger.Log("Family "  + purchaseName + " got");
            }
        }

        private void Get(List<Aircraft> aircrafts, ILogger? logger)
        {
            aircrafts.Clear();
            if (logger != null)
                logger.Log("Get Aircrafts");

            // The aircraft count is read as a double and truncated to int; Send writes it as a
            // double.
            int size = (int)SocketUtils.getDouble(Socket);
            if (logger != null)
                logger.Log("Aircrafts count = " +  size.ToString());

            for (int i = 0; i < size; i++)
            {
                // The field order must match Send(List<Aircraft>): ID, family, sale flag, parent,
                // type byte and name, then a count of sims, each with an ID and a name.
                int id = SocketUtils.getInt(Socket);
                int familyID = SocketUtils.getInt(Socket);
                bool availableToSale = SocketUtils.GetBool(Socket);
                int parent = SocketUtils.getInt(Socket);
                SimType type = (SimType)SocketUtils.GetByte(Socket);
                string name = this.ReadString(true);
                Aircraft aircraft = new Aircraft(id, name, availableToSale, familyID, parent, type);

                int userSimsCount = SocketUtils.getInt(Socket);
                for (int j = 0; j < userSimsCount; j++)
                {
                    int userSimId = SocketUtils.getInt(Socket);
                    string userSimName = this.ReadString(true);
                    // Sims are added after construction because the constructor starts
                    // SuitableSims as an empty list.
                    aircraft.SuitableSims.Add(new Sim(userSimId, userSimName));
                }

                aircrafts.Add(aircraft);

                if (logger != null)
                    logger.Log("Aircraft "  + aircraft.PublicName + " got");
            }
        }

        private void Get(List<ObjectLicenses> licenses, ILogger? logger)
        {
            if (logger != null)
                logger.Log("Get licenses");

            licenses.Clear();

            int size = SocketUtils.getInt(Socket);
            if (logger != null)
                logger.Log("Licenses count = " +  size.ToString());

            for (int i = 0; i < size; i++)
            {
                // Each entry is an object ID and a count, followed by a type byte and a double
                // price for each license.
                ObjectLicenses objectLicenses = new ObjectLicenses(SocketUtils.getInt(Socket));
                int licenseCount = SocketUtils.getInt(Socket);

                for (int j = 0; j < licenseCount; j++)
                    objectLicenses.Licenses.Add(new ObjectLicenses.License((LicenseType)SocketUtils.GetByte(Socket), 
                                                                SocketUtils.getDouble(Socket)));

                licenses.Add(objectLicenses);

                if (logger != null)
                    logger.Log("Object licenses for id = " + objectLicenses.ObjectID.ToString() + " got, has " +
                                licenseCount.ToString() + " licenses");
            }
        }

        private void Get(List<AirlineSounds> sounds, ILogger? logger)
        {
            if (logger != null)
                logger.Log("Get sounds");

            sounds.Clear();

            int size = SocketUtils.getInt(Socket);
            if (logger != null)
                logger.Log("Sounds count = " +  size.ToString());

            for (int i = 0; i < size; i++)
            {
                AirlineSounds snd = new AirlineSounds();

                snd.Read(Socket);

                sounds.Add(snd);

                if (logger != null)
                    logger.Log("Sound "  + snd.Name + " got");
            }
        }

        #endregion

        private void Send(List<AirlineSounds> sounds)
        {
            Write(sounds.Count);

            // Each item serialises itself into this command's stream, and Get reads it back with
            // Read on the socket.
            foreach (var snd in sounds)
                snd.Write(this);
        }

        private void Send(List<LiveryBase> liveries)
        {
            Write(liveries.Count);

            foreach (var livery in liveries)
                livery.Write(this);
        }

        private void Send(List<ObjectLicenses> licenses)
        {
            // The counts and the object ID are written as doubles, and each license as a type byte
            // followed by a double price.
            writer.Write((double)licenses.Count);

            foreach (var objectLicenses in licenses)
            {
                writer.Write((double)objectLicenses.ObjectID);
                writer.Write((double)objectLicenses.Licenses.Count);

                foreach (var l in objectLicenses.Licenses)
                {
                    writer.Write((byte)l.Type);
                    writer.Write(l.Price);
                }
            }
        }

        private void Send(List<Aircraft> aircrafts)
        {
            // The count is written as a double, and Get(List<Aircraft>) reads it back with
            // getDouble.
            writer.Write((double)aircrafts.Count);

            foreach (var a in aircrafts)
            {
                Write(a.ID);
                Write(a.FamilyID);
                Write(a.AvailableToSale);
                Write(a.ParentAircraft);
                Write(a.Type);
                Write(a.Name, true);
                Write(a.SuitableSims.Count);

                foreach (var us in a.SuitableSims)
                {
                    Write(us.ID);
                    Write(us.Name, true);
                }
            }
        }

        private void Send(List<AircraftFamily> families)
        {
            writer.Write((double)families.Count);

            foreach (var f in families)
            {
                writer.Write((double)f.ID);
                Write(f.Name, true);
                Write(f.Prefix, true);
                Write(f.PurchaseName, true);
                // The prices go out as doubles in the order month, year, infinite.
                writer.Write((double)f.PriceMonth);
                writer.Write((double)f.PriceYear);
                writer.Write((double)f.PriceInfinite);
            }
        }

        #endregion
    }
}
