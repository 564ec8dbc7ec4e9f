namespace IxreLio
{
    /// <summary>
    /// The board's serial as the system reports it. Boards whose maker set no serial report an
    /// empty one or an OEM placeholder, which cannot identify the machine.
    /// </summary>
    public class Motherboard
    {
        static readonly string[] _placeholders = { "", "To be filled by O.E.M.", "Default string", "None", "N/A",
                                                   "Not Applicable", "System Serial Number", "Base Board Serial Number", "0" };

        public string SerialNumber { get; set; } = "";

        public bool Fake => Array.Exists(_placeholders, p => string.Equals(p, SerialNumber.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    public class HardDrive
    {
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// True for the disk that holds the system directory.
        /// </summary>
        public bool System { get; set; }
    }
}
