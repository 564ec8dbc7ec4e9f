using System.IO.Compression;
using System.Reflection;
using System.Reflection.Emit;
using Commands;
using Newtonsoft.Json.Linq;

namespace VendorServer;

/// <summary>
/// The stand-in's store data (data/catalogue.json) as the library's types, and the packages it
/// serves: zips made from the folders under data/packages, a core DLL per family with the file
/// version the catalogue names, and the launcher package made from the launcher's build output.
/// </summary>
public class Catalogue
{
    public const int DefaultSounds = 0;

    /// <summary>
    /// Read from the catalogue at each check, so the advertised version can change while the
    /// stand-in runs.
    /// </summary>
    public string LauncherVersion => (string)JObject.Parse(File.ReadAllText(Path.Combine(data, "catalogue.json")))["launcher_version"];
    public string EfbVersion { get; }
    public List<Aircraft> Aircraft { get; } = new List<Aircraft>();
    public Dictionary<int, string> AircraftVersions { get; } = new Dictionary<int, string>();
    public List<AircraftFamily> Families { get; } = new List<AircraftFamily>();
    public Dictionary<string, string> CoreVersions { get; } = new Dictionary<string, string>();
    public List<ObjectLicenses> Prices { get; } = new List<ObjectLicenses>();
    public List<AirlineSounds> Sounds { get; } = new List<AirlineSounds>();
    public List<Livery> Liveries { get; } = new List<Livery>();
    public List<IssueCategory> IssueCategories { get; } = new List<IssueCategory>();
    public List<(int Aircraft, int Category, KnownIssue Issue)> KnownIssues { get; } = new List<(int, int, KnownIssue)>();

    readonly string data, packages, launcherBuild;
    readonly Dictionary<string, string> files = new Dictionary<string, string>();

    public Catalogue(string data, string state)
    {
        this.data = data;
        packages = Path.Combine(state, "packages");
        var json = JObject.Parse(File.ReadAllText(Path.Combine(data, "catalogue.json")));
        EfbVersion = (string)json["efb_version"];
        launcherBuild = Path.GetFullPath(Path.Combine(data, (string)json["launcher_build"]));

        foreach (var f in json["families"])
        {
            Families.Add(new AircraftFamily((int)f["id"], (string)f["name"], (string)f["prefix"], (string)f["purchase_name"],
                                            (int)f["month"], (int)f["year"], (int)f["infinite"]));
            CoreVersions[(string)f["name"]] = (string)f["core_version"];
        }
        foreach (var a in json["aircraft"])
        {
            var ac = new Aircraft((int)a["id"], (string)a["name"], (bool)a["sale"], (int)a["family"], (int)a["parent"]);
            foreach (int sim in a["sims"])
                ac.SuitableSims.Add(new Sim(sim, sim == (int)SimType.MSFS2020 ? "MSFS 2020" : "MSFS 2024"));
            Aircraft.Add(ac);
            AircraftVersions[ac.ID] = (string)a["version"];
        }
        foreach (var p in json["prices"])
        {
            var ol = new ObjectLicenses((int)p["object"]);
            foreach (var type in new[] { LicenseType.Month, LicenseType.Year, LicenseType.Infinite })
                if (p[type.ToString().ToLower()] != null)
                    ol.Licenses.Add(new ObjectLicenses.License(type, (double)p[type.ToString().ToLower()]));
            Prices.Add(ol);
        }
        foreach (var s in json["sounds"])
            Sounds.Add(new AirlineSounds((int)s["id"], (string)s["name"], (int)s["version"], (int)s["airline"]));
        foreach (var l in json["liveries"])
        {
            var livery = new Livery((int)l["id"], (string)l["name"], (int)l["aircraft"], (string)l["reg"], (int)l["version"],
                                    (int)l["airline"], (bool)l["active"], File.ReadAllBytes(Path.Combine(data, (string)l["avatar"])));
            foreach (int sim in l["sims"])
            {
                livery.SuitableSims.Add(new Sim(sim, sim == (int)SimType.MSFS2020 ? "MSFS 2020" : "MSFS 2024"));
                livery.SetPackageVersion((string)l["package_version"], (SimType)sim);
            }
            Liveries.Add(livery);
        }
        foreach (var c in json["issue_categories"])
            IssueCategories.Add(new IssueCategory((int)c["id"], (string)c["name"]));
        foreach (var k in json["known_issues"])
            KnownIssues.Add(((int)k["aircraft"], (int)k["category"], new KnownIssue(Guid.Parse((string)k["id"]), (string)k["name"])));

        BuildPackages();
    }

    void BuildPackages()
    {
        if (Directory.Exists(packages))
            Directory.Delete(packages, true);
        Directory.CreateDirectory(packages);
        Zip("efb.zip", Path.Combine(data, "packages", "efb"));
        Zip("navdata.zip", Path.Combine(data, "packages", "navdata"));
        Zip("sounds.zip", Path.Combine(data, "packages", "sounds"));
        files["gsx.cfg"] = Path.Combine(data, "packages", "gsx", "gsx.cfg");
        foreach (var core in CoreVersions)
        {
            string folder = Path.Combine(packages, "core-" + core.Key);
            EmitCore(core.Key, core.Value, folder);
            foreach (string file in Directory.GetFiles(Path.Combine(data, "packages", "core")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            Zip("core/" + core.Key + ".zip", folder);
        }
    }

    void Zip(string name, string folder, Func<string, bool> keep = null)
    {
        string target = Path.Combine(packages, name.Replace('/', '-'));
        if (File.Exists(target))
            File.Delete(target);
        using (var zip = ZipFile.Open(target, ZipArchiveMode.Create))
            foreach (var file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            {
                string entry = file.Substring(folder.Length).TrimStart('/', '\\').Replace('\\', '/');
                if (keep == null || keep(entry))
                    zip.CreateEntryFromFile(file, entry);
            }
        files[name] = target;
    }

    /// <summary>
    /// A family's core module: an assembly named after the family with a real file version.
    /// </summary>
    static void EmitCore(string family, string version, string folder)
    {
        Directory.CreateDirectory(folder);
        var name = new AssemblyName(family) { Version = new System.Version(version + ".0") };
        var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
        assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }),
                                                               new object[] { version + ".0" }));
        assembly.DefineVersionInfoResource();
        assembly.DefineDynamicModule(family, family + ".dll");
        assembly.Save(family + ".dll");
    }

    /// <summary>
    /// The launcher package: the launcher's build output, never the Updater, the settings file or
    /// the liveries cache, which the Updater keeps.
    /// </summary>
    public string LauncherPackage()
    {
        if (!Directory.Exists(launcherBuild))
            return null;
        string name = "launcher/Launcher_" + LauncherVersion + ".zip";
        lock (files)
            Zip(name, launcherBuild, e => !e.StartsWith("Updater.") && e != "Settings.dormelia" && !e.StartsWith("LiveriesCache/"));
        return name;
    }

    /// <summary>
    /// The file behind a package path that a Get*PackageData answer gave; null when unknown.
    /// </summary>
    public string PackageFile(string packagePath)
    {
        lock (files)
            return files.TryGetValue(packagePath, out var file) ? file : null;
    }
}
