/*
 * Gathers machine facts through WMI and the network interfaces, once in the constructor: one MSFS
 * entry per simulator version, the motherboard serial number, and the disk drives with the system
 * disk marked. GetSuitableDeviceID picks an identifier from these, preferring the motherboard
 * serial and falling back to the system drive. Get and Supported look up a simulator by its
 * SimType through the same array slots. MACAddress is a separate identifier read from the network
 * interfaces.
 */
using System.Management;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace IxreLio
{
    public class SystemInfo
    {
        private const int _msfs_count = 2;

        public Motherboard Motherboard { get; private set; }
        public MSFS[] MSFS { get; private set; }
        public HardDrive[] HardDrives { get; private set; }
        private Settings Settings { get; set; }

        /// <summary>
        /// Settings is stored first because LoadMSFS hands it to each MSFS, and LoadMSFS runs
        /// before anything that could call Get.
        /// </summary>
        public SystemInfo(Settings settings)
        {
            Settings = settings;
            LoadMSFS();

            LoadMotherboard();
            LoadHardDrives();
        }

        /// <summary>
        /// Throws when the motherboard is Fake and no drive is marked System, which includes an
        /// empty drive list.
        /// </summary>
        public string GetSuitableDeviceID()
        {
            if (!Motherboard.Fake)
                return Motherboard.SerialNumber;
            foreach (HardDrive hd in HardDrives)
            {
                if (hd.System)
                    return hd.SerialNumber;
            }

            throw new Exception("No suitable device found");
        }

        /// <summary>
        /// Maps a SimType to a zero-based slot by subtracting one, so a value of 1 lands in slot 0.
        /// None is rejected, and the result is only a valid index within the _msfs_count slots.
        /// </summary>
        private int GetPos(Commands.SimType type)
        {
            if (type == Commands.SimType.None)
                throw new Exception("Invalid MSFS type");
            return (int)type - 1;
        }
        
        private void LoadMSFS()
        {
            MSFS = new MSFS[_msfs_count];
            MSFS[GetPos(Commands.SimType.MSFS2020)] = new MSFS(Commands.SimType.MSFS2020, Settings);
            MSFS[GetPos(Commands.SimType.MSFS2024)] = new MSFS(Commands.SimType.MSFS2024, Settings);
        }

        public MSFS Get(Commands.SimType type)
        {
            return MSFS[GetPos(type)];
        }

        /// <summary>
        /// The device ID: the physical address of the first working network interface that is not
        /// a loopback, taken in the order of the interfaces' IDs so that it stays the same from run
        /// to run.
        /// </summary>
        public string MACAddress
        {
            get
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces().OrderBy(n => n.Id))
                {
                    if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    // Addresses that are empty or made only of zeros are passed over like
                    // interfaces that are down.
                    string address = ni.GetPhysicalAddress().ToString();
                    if (address.Length > 0 && address.Trim('0').Length > 0)
                        return address;
                }
                throw new Exception("No network adapter found");
            }
        }

        /// <summary>
        /// The simulator is installed and the aircraft suits it.
        /// </summary>
        public bool Supported(Commands.Aircraft aircraft, Commands.SimType type)
        {
            // A null aircraft yields false before Get is reached, so no SimType check happens in
            // that case.
            return aircraft != null && Get(type).Installed && aircraft.Supported(type);
        }

        private void LoadMotherboard()
        {
            Motherboard = new Motherboard();
            // The board keeps its defaults unless WMI returns exactly one board with exactly one
            // property.
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
            ManagementObjectCollection queryCollection = query.Get();
            if(queryCollection.Count != 1)
                return;
            foreach(ManagementObject mo in queryCollection)
            {
                if(mo.Properties.Count != 1)
                    return;
                foreach(PropertyData data in mo.Properties)
                {
                    // A null value keeps the previous serial. A serial that is not Fake has its
                    // dashes, underscores and spaces removed, so "AB-12 C_3" becomes "AB12C3".
                    Motherboard.SerialNumber = data.Value?.ToString() ?? Motherboard.SerialNumber;
                    if (!Motherboard.Fake)
                    {
                        Motherboard.SerialNumber = Motherboard.SerialNumber.Replace("-", "");
                        Motherboard.SerialNumber = Motherboard.SerialNumber.Replace("_", "");
                        Motherboard.SerialNumber = Motherboard.SerialNumber.Replace(" ", "");
                    }
                }
            }
        }

        private void LoadHardDrives()
        {
            // Adding a separator makes GetPathRoot return the drive root, for example "C:\" for a
            // system directory on C. Removing the backslash then leaves "C:", the form the
            // Win32_LogicalDisk key takes in the query below.
            string? sysRoot = Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar);
            if (sysRoot == null)
                return;
            sysRoot = sysRoot.Replace("\\", String.Empty);  
            System.Management.ManagementObjectSearcher wmidrives = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            System.Management.ManagementObjectSearcher partitions = new ManagementObjectSearcher("ASSOCIATORS of " + "{Win32_LogicalDisk.DeviceID='"
                                                + sysRoot + "'} WHERE ResultClass=Win32_DiskPartition");
            ManagementObjectCollection wmidrivecollection = wmidrives.Get();
            // One slot for each reported disk drive. When there are none, the array stays empty
            // and no drive is marked System.
            HardDrives = new HardDrive[wmidrivecollection.Count];
            if (HardDrives.Length == 0)
                return;
            foreach (ManagementObject partitionObject in partitions.Get())
            {
                string? deviceID = partitionObject["DeviceID"].ToString();
                Regex beforeHash = new Regex(@"Disk #(\d+)");
                // A partition DeviceID such as "Disk #1, Partition #0" yields "1", the index of
                // the disk holding the system drive.
                string sysdrive = beforeHash.Match(deviceID).Groups[1].Value;

                Regex afterDriveDrive = new Regex(@".\\PHYSICALDRIVE(\d+)");

                int i = 0;
                // The drive list is filled again from slot 0 for each partition of the system
                // drive.
                foreach (ManagementObject driveObject in wmidrivecollection)
                {
                    string? driveDeviceID = driveObject["DeviceID"]?.ToString();

                    // A drive DeviceID such as "\\.\PHYSICALDRIVE1" yields "1". The drive is
                    // marked System when this equals the partition's disk index.
                    string currentDrive = afterDriveDrive.Match(driveDeviceID).Groups[1].Value;
                    HardDrive drive = new HardDrive();
                    drive.SerialNumber = driveObject["SerialNumber"]?.ToString() ?? "";
                    drive.Name = driveObject["Model"]?.ToString();
                    drive.System = currentDrive.CompareTo(sysdrive) == 0;
                    drive.SerialNumber = drive.SerialNumber.Replace("-", "");
                    drive.SerialNumber = drive.SerialNumber.Replace("_", "");
                    drive.SerialNumber = drive.SerialNumber.Replace(" ", "");
                    HardDrives[i++] = drive;
                }
            }
        }
    }
}
