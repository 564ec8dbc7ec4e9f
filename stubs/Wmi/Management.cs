// Stand-in for WMI (System.Management), which throws NotImplementedException under Mono. It
// answers the two queries SystemInfo makes, from Linux's /sys and /proc: the board's serial
// (Win32_BaseBoard), and the disks (Win32_DiskDrive) with the partition that holds a given
// drive root (ASSOCIATORS of Win32_LogicalDisk ... ResultClass=Win32_DiskPartition).
using System.Collections;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class PropertyData
    {
        public string Name { get; }
        public object Value { get; }

        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        readonly List<PropertyData> m_items;

        public PropertyDataCollection(List<PropertyData> items) { m_items = items; }
        public int Count => m_items.Count;
        public IEnumerator<PropertyData> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ManagementObject
    {
        readonly List<PropertyData> m_properties = new List<PropertyData>();

        public ManagementObject(params (string Name, object Value)[] properties)
        {
            foreach (var p in properties)
                m_properties.Add(new PropertyData(p.Name, p.Value));
        }

        public object this[string name] => m_properties.Find(p => p.Name == name)?.Value;
        public PropertyDataCollection Properties => new PropertyDataCollection(m_properties);
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        readonly List<ManagementObject> m_items;

        public ManagementObjectCollection(List<ManagementObject> items) { m_items = items; }
        public int Count => m_items.Count;
        public IEnumerator<ManagementObject> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ManagementObjectSearcher
    {
        const string _block = "/sys/class/block/";
        readonly string m_query;

        public ManagementObjectSearcher(string query) { m_query = query; }

        public ManagementObjectCollection Get()
        {
            var result = new List<ManagementObject>();
            if (m_query.Contains("Win32_BaseBoard"))
                result.Add(new ManagementObject(("SerialNumber", Read("/sys/class/dmi/id/board_serial"))));
            else if (m_query.StartsWith("ASSOCIATORS"))
            {
                string disk = DiskOf(Regex.Match(m_query, "DeviceID='([^']*)'").Groups[1].Value, out int partition);
                int index = Disks().IndexOf(disk);
                if (index >= 0)
                    result.Add(new ManagementObject(("DeviceID", "Disk #" + index + ", Partition " + partition)));
            }
            else if (m_query.Contains("Win32_DiskDrive"))
            {
                List<string> disks = Disks();
                for (int i = 0; i < disks.Count; i++)
                {
                    string serial = Read(_block + disks[i] + "/serial");
                    if (serial.Length == 0)
                        serial = Read(_block + disks[i] + "/device/serial");
                    string model = Read(_block + disks[i] + "/device/model");
                    result.Add(new ManagementObject(("DeviceID", "\\\\.\\PHYSICALDRIVE" + i), ("SerialNumber", serial),
                                                    ("Model", model.Length > 0 ? model : disks[i])));
                }
            }
            return new ManagementObjectCollection(result);
        }

        static string Read(string file)
        {
            try { return File.ReadAllText(file).Trim(); }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Whole disks backed by a device, in name order.
        /// </summary>
        static List<string> Disks()
        {
            var disks = new List<string>();
            try
            {
                foreach (string d in Directory.GetDirectories("/sys/block"))
                    if (Directory.Exists(d + "/device"))
                        disks.Add(Path.GetFileName(d));
            }
            catch (Exception) { }
            disks.Sort(StringComparer.Ordinal);
            return disks;
        }

        /// <summary>
        /// The disk and partition number of the file system mounted nearest above the path.
        /// </summary>
        static string DiskOf(string path, out int partition)
        {
            partition = 0;
            string device = "", mount = "";
            foreach (string line in File.ReadAllLines("/proc/mounts"))
            {
                string[] f = line.Split(' ');
                if (f.Length > 1 && f[0].StartsWith("/dev/") && path.StartsWith(f[1]) && f[1].Length >= mount.Length)
                {
                    mount = f[1];
                    device = Path.GetFileName(f[0]);
                }
            }
            if (device.Length == 0)
                return "";
            if (!int.TryParse(Read(_block + device + "/partition"), out partition))
                return device;
            // A partition's sysfs entry sits inside its disk's.
            return Disks().Find(d => Directory.Exists("/sys/block/" + d + "/" + device)) ?? "";
        }
    }
}
