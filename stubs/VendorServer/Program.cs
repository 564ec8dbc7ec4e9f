// Stand-in for the vendor's server (store, sign-in, licences, downloads). The real server is not
// here and is not rebuilt: this plain replacement, built with the protocol library's own server
// halves, lets the launcher's code run on this machine. It listens on 127.0.0.1 on the launcher's
// ports, keeps its users in a file, "mails" confirmation codes to a file per address (and prints
// them), serves the store data and packages of its data folder, and stores submitted issues.
// The vendor server is also the licence server, and its stand-in always refuses: no user holds a
// licence, no activation code is found, and the paid packages (aircraft, liveries) answer
// InvalidUser.
using System.Net;
using System.Net.Sockets;
using Commands;
using Commands.SystemManagementCommands;

namespace VendorServer;

public static class Program
{
    public static readonly int[] Ports = { 32556, 28232 };

    /// <summary>
    /// VendorServer.exe [data folder] [state folder]: the data folder defaults to the one shipped
    /// beside the exe, the state folder (users, mail, issues, built packages) to "state" beside it.
    /// </summary>
    static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory + "data";
        string state = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory + "state";
        new StandInServer(data, state).Start(Ports);
        Console.WriteLine("Stand-in vendor server on 127.0.0.1:" + string.Join(", ", Ports) + "; state in " + Path.GetFullPath(state));
        Thread.Sleep(Timeout.Infinite);
    }
}

// Server halves whose constructors or SendData the library keeps protected.
class UserLicenses : GetUserLicensesCmd { public UserLicenses(Socket s) : base(s) { } }
class AircraftVersion : CheckAircraftVersionCmd { public AircraftVersion(Socket s) : base(s) { } }
class LiveryVersion : CheckLiveryVersionCmd { public LiveryVersion(Socket s) : base(s) { } }
class LauncherVersion : CheckLauncherVersionCmd { public LauncherVersion(Socket s) : base(s, false) { } }
class CoreVersion : CheckCoreVersionCmd { public CoreVersion(Socket s) : base(s) { } }
class EfbVersion : CheckEfbVersionCmd { public EfbVersion(Socket s) : base(s) { } }
class KnownIssues : GetKnownIssuesCmd { public KnownIssues(Socket s) : base(s) { } public int Aircraft => AircraftID; public int Category => CategoryID; }
class ActivateCode : ActivateCodeCmd { public ActivateCode(Socket s) : base(s) { } }
class UploadIssue : UploadIssueCmd
{
    public UploadIssue(Socket s) : base(s) { }
    public string Text => Mail + " / aircraft " + AircraftID + " / category " + CategoryID + "\n" + Description;
}
interface IPackageAnswer { void Answer(PackageResult result, string path, long size); }
class AircraftPackage : GetAircraftPackageDataCmd, IPackageAnswer
{ public AircraftPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class LiveryPackage : GetLiveryPackageDataCmd, IPackageAnswer
{ public LiveryPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class NavdataPackage : GetNavdataPackageDataCmd, IPackageAnswer
{ public NavdataPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class EfbPackage : GetEfbPackageDataCmd, IPackageAnswer
{ public EfbPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class CorePackage : GetCorePackageDataCmd, IPackageAnswer
{ public CorePackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class GsxPackage : GetGsxPackageDataCmd, IPackageAnswer
{ public GsxPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class SoundsPackage : GetSoundsPackageDataCmd, IPackageAnswer
{ public SoundsPackage(Socket s) : base(s) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }
class LauncherPackage : GetLauncherPackageDataCmd, IPackageAnswer
{ public LauncherPackage(Socket s) : base(s, false) { } public void Answer(PackageResult r, string p, long n) { PackagePath = p; Size = n; SendData(r); } }

public class StandInServer
{
    readonly Catalogue catalogue;
    readonly Users users;
    readonly string issues;
    readonly List<TcpListener> listeners = new List<TcpListener>();

    public StandInServer(string data, string state)
    {
        Directory.CreateDirectory(state);
        catalogue = new Catalogue(Path.GetFullPath(data), Path.GetFullPath(state));
        users = new Users(Path.Combine(state, "users.txt"), Path.Combine(state, "mail"));
        issues = Path.Combine(state, "issues");
    }

    public void Start(params int[] ports)
    {
        foreach (int port in ports)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listeners.Add(listener);
            new Thread(() => Accept(listener)) { IsBackground = true }.Start();
        }
    }

    public void Stop()
    {
        foreach (var listener in listeners)
            listener.Stop();
    }

    /// <summary>
    /// Polls rather than blocks, so that Stop closes the listener at once.
    /// </summary>
    void Accept(TcpListener listener)
    {
        while (true)
        {
            Socket s;
            try
            {
                if (!listener.Pending())
                {
                    Thread.Sleep(20);
                    continue;
                }
                s = listener.AcceptSocket();
            }
            catch (Exception) { return; }
            new Thread(() => Serve(s)) { IsBackground = true }.Start();
        }
    }

    void Serve(Socket s)
    {
        try
        {
            s.ReceiveTimeout = 30000;
            Handle(SocketUtils.GetCommand(s), s);
            // Let the client read all of the answer before the connection goes.
            s.Shutdown(SocketShutdown.Send);
            while (s.Receive(new byte[256]) > 0) { }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Command failed: " + ex.Message);
        }
        finally
        {
            s.Close();
        }
    }

    void Handle(Command command, Socket s)
    {
        switch (command)
        {
            case Command.AcceptFiles:
                { var c = new AcceptFilesCmd(s); c.Load(); c.SendResult(true); break; }
            case Command.GetUserStatus:
            case Command.GetUserStatus_Decrypted:
                { var c = new GetUserStatusCmd(s); c.Load(); c.SendStatus((byte)users.Status(c.Mail, c.DeviceID)); break; }
            case Command.RegisterUser:
                { var c = new RegisterUserCmd(s); c.Load(); c.SendStatus((byte)users.Register(c.Mail, c.DeviceID)); break; }
            case Command.ConfirmUser: Confirm(command, new ConfirmUserCmd(s)); break;
            case Command.ConfirmMail: Confirm(command, new ConfirmMailCmd(s)); break;
            case Command.ConfirmHardware: Confirm(command, new ConfirmHardwareCmd(s)); break;
            case Command.UpdateMail: Update(command, new UpdateMailCmd(s)); break;
            case Command.UpdateHardware: Update(command, new UpdateHardwareCmd(s)); break;
            case Command.UpdateDeprecatedHardware: Update(command, new UpdateDeprecatedHardwareCmd(s)); break;

            case Command.GetAllAircraftData:
                {
                    var c = new GetAllAircraftDataCmd(s); c.Load();
                    c.SendResult(SMCStatus.OK);
                    c.Send(catalogue.Aircraft, catalogue.Families, catalogue.Prices, catalogue.Liveries.Select(l => new LiveryBase(l)).ToList(), catalogue.Sounds);
                    break;
                }
            case Command.GetUserLicenses:
                { var c = new UserLicenses(s); c.Load(); c.SendStatus((byte)AircraftManagementResult.OK); c.Send(new List<License>()); break; }
            case Command.GetLiveriesForAircraft:
                {
                    var c = new GetLiveriesForAircraftCmd(s); c.Load();
                    c.SendResult(AircraftManagementResult.OK);
                    c.Send(catalogue.Liveries.Where(l => l.AircraftID == c.AircraftID).Select(l => new LiveryBase(l)).ToList());
                    break;
                }
            case Command.GetLiveriesList:
                {
                    var c = new GetLiveriesListCmd(s); c.Load();
                    c.SendResult(AircraftManagementResult.OK);
                    c.Send(catalogue.Liveries.Where(l => l.AircraftID == c.AircraftID && l.Support(c.Type))
                                             .Select(l => new LiveryDescription(l.ID, l.Name)).ToList());
                    break;
                }
            case Command.GetLivery:
                {
                    var c = new GetLiveryCmd(s); c.Load();
                    var livery = catalogue.Liveries.Find(l => l.ID == c.LiveryID && l.AircraftID == c.AircraftID);
                    c.SendResult(livery == null ? AircraftManagementResult.Failed : AircraftManagementResult.OK);
                    if (livery != null)
                        c.Send(livery);
                    break;
                }

            case Command.CheckAircraftVersion:
                {
                    var c = new AircraftVersion(s); c.Load();
                    c.SendResult(!catalogue.AircraftVersions.TryGetValue(c.AircraftID, out var version) ? AircraftManagementResult.Failed
                               : Commands.Version.Less(c.LocalVersion, version) ? AircraftManagementResult.NewAircraftAvailable : AircraftManagementResult.OK);
                    break;
                }
            case Command.CheckLiveryVersion:
                {
                    var c = new LiveryVersion(s); c.Load();
                    var livery = catalogue.Liveries.Find(l => l.ID == c.LiveryID);
                    c.SendResult(livery == null ? AircraftManagementResult.Failed
                               : Commands.Version.Less(c.LocalVersion, livery.PackageVersion(c.Type)) ? AircraftManagementResult.NewAircraftAvailable : AircraftManagementResult.OK);
                    break;
                }
            case Command.CheckCoreVersion:
                {
                    var c = new CoreVersion(s); c.Load();
                    c.SendResult(!catalogue.CoreVersions.TryGetValue(c.Family, out var version) ? AFResult.Failed
                               : Commands.Version.Less(c.LocalVersion, version) ? AFResult.NewVersionAvailable : AFResult.OK);
                    break;
                }
            case Command.CheckEfbVersion:
                {
                    var c = new EfbVersion(s); c.Load();
                    c.SendResult(Commands.Version.Less(c.LocalVersion, catalogue.EfbVersion) ? AFResult.NewVersionAvailable : AFResult.OK);
                    break;
                }
            case Command.CheckLauncherVersion:
            case Command.CheckLauncherVersion_Decrypted:
                {
                    var c = new LauncherVersion(s); c.Load();
                    c.SendStatus((byte)(Commands.Version.Less(c.LocalVersion, catalogue.LauncherVersion) ? LauncherCheckResult.NewLauncherAvailable : LauncherCheckResult.OK));
                    break;
                }

            case Command.GetIssueCategories:
                { var c = new GetIssueCategoriesCmd(s); c.Load(); c.SendResult(IssueManagementResult.OK); c.SendCopy(catalogue.IssueCategories); break; }
            case Command.GetKnownIssues:
                {
                    var c = new KnownIssues(s); c.Load();
                    c.SendResult(IssueManagementResult.OK);
                    c.SendCopy(catalogue.KnownIssues.Where(k => k.Aircraft == c.Aircraft && k.Category == c.Category).Select(k => k.Issue).ToList());
                    break;
                }
            case Command.UploadIssue:
                {
                    var c = new UploadIssue(s); c.Load();
                    string folder = Path.Combine(issues, DateTime.Now.ToString("yyyyMMdd-HHmmss-") + Guid.NewGuid().ToString("N").Substring(0, 6));
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, "description.txt"), c.Text);
                    foreach (var f in c.Files)
                        File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(f.Name)), f.Data);
                    Console.WriteLine("Issue stored in " + folder);
                    c.SendResult(IssueManagementResult.OK);
                    break;
                }
            case Command.ActivateCode:
                { var c = new ActivateCode(s); c.Load(); c.SendStatus((byte)ActivationCodeResult.CodeNotFound); break; }

            case Command.GetAircraftPackageData: Package(new AircraftPackage(s), null); break;
            case Command.GetLiveryPackageData: Package(new LiveryPackage(s), null); break;
            case Command.GetNavdataPackageData: Package(new NavdataPackage(s), c => "navdata.zip"); break;
            case Command.GetEfbPackageData: Package(new EfbPackage(s), c => "efb.zip"); break;
            case Command.GetCorePackageData: Package(new CorePackage(s), c => "core/" + ((CorePackage)c).Family + ".zip"); break;
            case Command.GetGsxPackageData: Package(new GsxPackage(s), c => "gsx.cfg"); break;
            case Command.GetSoundsPackageData:
                Package(new SoundsPackage(s), c => ((SoundsPackage)c).AirlineID == Catalogue.DefaultSounds
                                                 || catalogue.Sounds.Exists(x => x.AirlineID == ((SoundsPackage)c).AirlineID) ? "sounds.zip" : "");
                break;
            case Command.GetLauncherPackageData:
            case Command.GetLauncherPackageData_Decrypted:
                Package(new LauncherPackage(s), c => catalogue.LauncherPackage());
                break;
            case Command.DownloadPackage:
                {
                    var c = new DownloadPackageCmd(s); c.Load();
                    string file = catalogue.PackageFile(c.PackagePath);
                    c.SendPackage(file == null ? PackageResult.InvalidPackageID : PackageResult.OK, file);
                    break;
                }

            default:
                Console.WriteLine("Command not served: " + command);
                break;
        }
    }

    void Confirm(Command command, ConfirmCmd c)
    {
        c.Load();
        c.SendStatus((byte)users.Confirm(command, c.Mail, c.DeviceID, c.ConfirmationCode));
    }

    void Update(Command command, UpdateCmd c)
    {
        c.Load();
        c.SendStatus((byte)users.Update(command, c.Mail, c.DeviceID));
    }

    /// <summary>
    /// Answers a Get*PackageData request with the package's path and size; a null path is paid
    /// content, which the licence side refuses.
    /// </summary>
    void Package(GetPackageDataCmd c, Func<GetPackageDataCmd, string> path)
    {
        c.Load();
        if (path == null)
        {
            ((IPackageAnswer)c).Answer(PackageResult.InvalidUser, "", 0);
            return;
        }
        string package = path(c);
        string file = package == null ? null : catalogue.PackageFile(package);
        if (file == null)
            ((IPackageAnswer)c).Answer(PackageResult.InvalidPackageID, "", 0);
        else
            ((IPackageAnswer)c).Answer(PackageResult.OK, package, new FileInfo(file).Length);
    }
}
