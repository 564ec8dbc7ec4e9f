using Commands;
using System.Xml;

namespace IxreLio.DORMELIAUpdateChain
{
    /// <summary>
    /// A livery of the catalogue with its avatar, once collected from the server.
    /// </summary>
    public class LiveryCacheItem : LiveryBase
    {
        public Image Avatar { get; set; } = null;

        /// <summary>
        /// The livery version the avatar was collected for; a newer livery needs it again.
        /// </summary>
        public int AvatarVersion { get; set; } = -1;

        public LiveryCacheItem(LiveryBase other) : base(other)
        {
        }

        public void Update(byte[] avatar, int version)
        {
            using (var ms = new MemoryStream(avatar))
            using (var image = Image.FromStream(ms))
                Avatar = new Bitmap(image);
            AvatarVersion = version;
        }
    }

    /// <summary>
    /// An airline's announcement pack for one simulator: the server's version and the installed one.
    /// </summary>
    public class SoundsCacheItem
    {
        public int AirlineID { get; set; }
        public SimType Type { get; set; }
        public string Name { get; set; } = "";
        public int Version { get; set; }
        public int InstalledVersion { get; set; }
        public bool UpdateRequired => InstalledVersion < Version;
    }

    /// <summary>
    /// The catalogue's liveries with their avatars and the airlines' announcement packs, kept in
    /// RootDirectory/LiveriesCache/ between runs (the Updater leaves that folder alone).
    /// </summary>
    public class AirlinesCache
    {
        const string _folder = "LiveriesCache";
        const string _file = "cache.xml";
        const string _avatar_ext = ".png";

        /// <summary>
        /// The airline ID under which the server keeps the default announcement pack.
        /// </summary>
        public int DefaultSounds => 0;

        public List<LiveryCacheItem> LiveriesCache { get; private set; } = new List<LiveryCacheItem>();
        List<SoundsCacheItem> m_sounds = new List<SoundsCacheItem>();

        static string Folder(string root) => root + _folder + Path.DirectorySeparatorChar;

        public void Load(string root)
        {
            LiveriesCache = new List<LiveryCacheItem>();
            m_sounds = new List<SoundsCacheItem>();
            var doc = new XmlDocument();
            try
            {
                doc.Load(Folder(root) + _file);
            }
            catch (Exception)
            {
                return;
            }
            foreach (XmlElement e in doc.SelectNodes("cache/livery"))
            {
                var lb = new LiveryBase(Int(e, "id"), e.GetAttribute("name"), Int(e, "aircraft"), e.GetAttribute("reg"),
                                        Int(e, "version"), Int(e, "airline"), e.GetAttribute("active") == "1");
                lb.SetPackageVersion(e.GetAttribute("v2020"), SimType.MSFS2020);
                lb.SetPackageVersion(e.GetAttribute("v2024"), SimType.MSFS2024);
                foreach (string sim in e.GetAttribute("sims").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    lb.SuitableSims.Add(new Sim(int.Parse(sim), ((SimType)int.Parse(sim)).ToString()));
                var item = new LiveryCacheItem(lb);
                string avatar = Folder(root) + item.ID + _avatar_ext;
                try
                {
                    if (File.Exists(avatar))
                        item.Update(File.ReadAllBytes(avatar), Int(e, "avatar_version"));
                }
                catch (Exception)
                {
                }
                LiveriesCache.Add(item);
            }
            foreach (XmlElement e in doc.SelectNodes("cache/sounds"))
                m_sounds.Add(new SoundsCacheItem { AirlineID = Int(e, "airline"), Type = (SimType)Int(e, "sim"), Name = e.GetAttribute("name"),
                                                   Version = Int(e, "version"), InstalledVersion = Int(e, "installed") });
        }

        static int Int(XmlElement e, string name) => int.TryParse(e.GetAttribute(name), out int v) ? v : 0;

        /// <summary>
        /// Writes the list; with avatars also the collected avatar images.
        /// </summary>
        public void Save(Settings settings, bool avatars)
        {
            try
            {
                string folder = Folder(settings.RootDirectory);
                Directory.CreateDirectory(folder);
                var doc = new XmlDocument();
                var root = doc.CreateElement("cache");
                doc.AppendChild(root);
                foreach (var li in LiveriesCache)
                {
                    var e = doc.CreateElement("livery");
                    e.SetAttribute("id", li.ID.ToString());
                    e.SetAttribute("name", li.Name);
                    e.SetAttribute("aircraft", li.AircraftID.ToString());
                    e.SetAttribute("reg", li.RegistrationNumber);
                    e.SetAttribute("version", li.Version.ToString());
                    e.SetAttribute("airline", li.AirlineID.ToString());
                    e.SetAttribute("active", li.Active ? "1" : "0");
                    e.SetAttribute("v2020", li.PackageVersion(SimType.MSFS2020));
                    e.SetAttribute("v2024", li.PackageVersion(SimType.MSFS2024));
                    e.SetAttribute("sims", string.Join(",", li.SuitableSims.Select(s => s.ID)));
                    e.SetAttribute("avatar_version", li.AvatarVersion.ToString());
                    root.AppendChild(e);
                    if (avatars && li.Avatar != null)
                        li.Avatar.Save(folder + li.ID + _avatar_ext, System.Drawing.Imaging.ImageFormat.Png);
                }
                foreach (var s in m_sounds)
                {
                    var e = doc.CreateElement("sounds");
                    e.SetAttribute("airline", s.AirlineID.ToString());
                    e.SetAttribute("sim", ((int)s.Type).ToString());
                    e.SetAttribute("name", s.Name);
                    e.SetAttribute("version", s.Version.ToString());
                    e.SetAttribute("installed", s.InstalledVersion.ToString());
                    root.AppendChild(e);
                }
                doc.Save(folder + _file);
            }
            catch (Exception ex)
            {
                settings.Log("Saving liveries cache failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Takes the server's liveries and announcement packs. A livery keeps its avatar while its
        /// version is unchanged, a pack its installed version.
        /// </summary>
        public void Update(List<LiveryBase> liveries, Settings settings, List<AirlineSounds> sounds)
        {
            var old = LiveriesCache;
            LiveriesCache = new List<LiveryCacheItem>();
            foreach (var l in liveries.OrderBy(l => l.ID))
            {
                var item = new LiveryCacheItem(l);
                var cached = old.Find(o => o.ID == l.ID);
                if (cached != null && cached.AvatarVersion == l.Version)
                {
                    item.Avatar = cached.Avatar;
                    item.AvatarVersion = cached.AvatarVersion;
                }
                LiveriesCache.Add(item);
            }
            var oldSounds = m_sounds;
            m_sounds = new List<SoundsCacheItem>();
            foreach (var s in sounds)
                foreach (SimType st in new[] { SimType.MSFS2020, SimType.MSFS2024 })
                {
                    var cached = oldSounds.Find(o => o.AirlineID == s.AirlineID && o.Type == st);
                    m_sounds.Add(new SoundsCacheItem { AirlineID = s.AirlineID, Type = st, Name = s.Name, Version = s.Version,
                                                       InstalledVersion = cached == null ? 0 : cached.InstalledVersion });
                }
            Save(settings, false);
        }

        /// <summary>
        /// With all, every livery of the aircraft; otherwise those whose avatar is still to be
        /// collected.
        /// </summary>
        public List<LiveryCacheItem> GetLiveries(int aircraftID, bool all)
        {
            return LiveriesCache.FindAll(l => l.AircraftID == aircraftID && (all || l.Avatar == null || l.AvatarVersion != l.Version));
        }

        /// <summary>
        /// Null when the server has no announcement pack for the airline.
        /// </summary>
        public SoundsCacheItem GetSounds(int airlineID, SimType st)
        {
            return m_sounds.Find(s => s.AirlineID == airlineID && s.Type == st);
        }

        public SoundsCacheItem GetDefault(SimType st)
        {
            return GetSounds(DefaultSounds, st);
        }

        public void UpdateSounds(int airlineID, SimType st, Settings settings)
        {
            var item = GetSounds(airlineID, st);
            if (item != null)
                item.InstalledVersion = item.Version;
            Save(settings, false);
        }

        public void UpdateDefaultSounds(SimType st, Settings settings)
        {
            UpdateSounds(DefaultSounds, st, settings);
        }

        public void DeleteSounds(int airlineID, SimType st, Settings settings)
        {
            var item = GetSounds(airlineID, st);
            if (item != null)
                item.InstalledVersion = 0;
            Save(settings, false);
        }
    }
}
