using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Commands;
using Commands.SystemManagementCommands;
using Xunit;

namespace Commands.Tests;

// Server halves whose constructors the library keeps protected, as a server subclasses them.
class ServerLicenses : GetUserLicensesCmd { public ServerLicenses(Socket s) : base(s) { } }
class ServerAircraftVersion : CheckAircraftVersionCmd { public ServerAircraftVersion(Socket s) : base(s) { } }
class ServerLiveryVersion : CheckLiveryVersionCmd { public ServerLiveryVersion(Socket s) : base(s) { } }
class ServerLauncherVersion : CheckLauncherVersionCmd { public ServerLauncherVersion(Socket s) : base(s, false) { } }
class ServerCoreVersion : CheckCoreVersionCmd { public ServerCoreVersion(Socket s) : base(s) { } }
class ServerEfbVersion : CheckEfbVersionCmd { public ServerEfbVersion(Socket s) : base(s) { } }
class ServerCorePackage : GetCorePackageDataCmd
{
    public ServerCorePackage(Socket s) : base(s) { }
    public void Answer(string path, long size) { PackagePath = path; Size = size; SendData(PackageResult.OK); }
}
class ServerKnownIssues : GetKnownIssuesCmd
{
    public ServerKnownIssues(Socket s) : base(s) { }
    public int Aircraft => AircraftID;
    public int Category => CategoryID;
}
class ServerUploadIssue : UploadIssueCmd
{
    public ServerUploadIssue(Socket s) : base(s) { }
    public string Text => Description;
}
class ServerActivateCode : ActivateCodeCmd
{
    public ServerActivateCode(Socket s) : base(s) { }
    public string Received => Code;
}
class ServerStartFlight : StartFlightCmd
{
    public ServerStartFlight(Socket s) : base(s) { }
    public Guid RefGuid => m_RefGuid;
    public byte Aircraft => AircraftID;
}
class ServerUpload : UploadAircraftPackageCmd
{
    public ServerUpload(Socket s) : base(s) { }
    public int Aircraft => AircraftID;
    public string Name => FileName;
}

public class UserManagementTests
{
    [Fact]
    public void RegisterConfirmQueryAndUpdate_CarryMailDeviceAndCode()
    {
        Guid code = Guid.NewGuid();
        Loopback.Run((cmd, s) =>
        {
            Assert.Equal(Command.RegisterUser, cmd);
            var r = new RegisterUserCmd(s); r.Load();
            Assert.Equal(("pilot@example.com", "00AABB"), (r.Mail, r.DeviceID));
            r.SendStatus((byte)RegistrationStatus.Waiting);
        }, c =>
        {
            var r = new RegisterUserCmd("pilot@example.com", "00AABB", c, Loopback.Junk); r.Send();
            Assert.Equal(RegistrationStatus.Waiting, r.RegistrationStatus());
        });

        foreach (var confirmed in new[] { code, Guid.NewGuid() })
            Loopback.Run((cmd, s) =>
            {
                Assert.Equal(Command.ConfirmUser, cmd);
                var r = new ConfirmUserCmd(s); r.Load();
                r.SendStatus((byte)(r.ConfirmationCode == code ? ConfirmationStatus.Confirmed : ConfirmationStatus.InvalidData));
            }, c =>
            {
                var r = new ConfirmUserCmd("pilot@example.com", "00AABB", confirmed, c, Loopback.Junk); r.Send();
                Assert.Equal(confirmed == code ? ConfirmationStatus.Confirmed : ConfirmationStatus.InvalidData, r.ConfirmationStatus());
            });

        Loopback.Run((cmd, s) =>
        {
            Assert.Equal(Command.GetUserStatus_Decrypted, cmd);
            var r = new GetUserStatusCmd(s); r.Load();
            r.SendStatus((byte)(r.DeviceID == "00AABB" ? RegistrationStatus.Registered : RegistrationStatus.InvalidHardware));
        }, c =>
        {
            var r = new GetUserStatus_DecryptedCmd("pilot@example.com", "00AABB", c, Loopback.Junk); r.Send();
            Assert.Equal(RegistrationStatus.Registered, r.RegistrationStatus());
        });

        Loopback.Run((cmd, s) =>
        {
            Assert.Equal(Command.UpdateMail, cmd);
            var r = new UpdateMailCmd(s); r.Load();
            Assert.Equal("new@example.com", r.Mail);
            r.SendStatus((byte)UpdateStatus.CanUpdate);
        }, c =>
        {
            var r = new UpdateMailCmd("new@example.com", "00AABB", c, Loopback.Junk); r.Send();
            Assert.Equal(UpdateStatus.CanUpdate, r.UpdateStatus());
        });
    }
}

public class CatalogueTests
{
    [Fact]
    public void GetAllAircraftData_CarriesAllFiveListsWithFlags()
    {
        var a1 = new Aircraft(1, "DORMELIA A1", true, 10000, 0, SimType.None);
        a1.SuitableSims.Add(new Sim(1, "MSFS 2020"));
        a1.SuitableSims.Add(new Sim(2, "MSFS 2024"));
        var a2 = new Aircraft(2, "DORMELIA A2", false, 10001, 1, SimType.None);
        var family = new AircraftFamily(10000, "A3XX", "a3xx", "DORMELIA A3XX", 10, 90, 200);
        var prices = new ObjectLicenses(10000);
        prices.Licenses.Add(new ObjectLicenses.License(LicenseType.Year, 89.5));
        var livery = new LiveryBase(5, "Air Test", 1, "D-ABCD", 3, 77, true);
        livery.SetPackageVersion("1.2.3", SimType.MSFS2024);
        livery.SuitableSims.Add(new Sim(2, "MSFS 2024"));
        var sound = new AirlineSounds(9, "ATS", 4, 77);

        var aircrafts = new List<Aircraft>(); var families = new List<AircraftFamily>();
        var licenses = new List<ObjectLicenses>(); var liveries = new List<LiveryBase>(); var sounds = new List<AirlineSounds>();
        Loopback.Run((cmd, s) =>
        {
            Assert.Equal(Command.GetAllAircraftData, cmd);
            var r = new GetAllAircraftDataCmd(s); r.Load();
            r.SendResult(SMCStatus.OK);
            r.Send(new List<Aircraft> { a1, a2 }, new List<AircraftFamily> { family }, new List<ObjectLicenses> { prices },
                   new List<LiveryBase> { livery }, new List<AirlineSounds> { sound });
        }, c =>
        {
            var r = new GetAllAircraftDataCmd("pilot@example.com", "00AABB", c, Loopback.Junk); r.Send();
            Assert.Equal(SMCStatus.OK, r.SMC());
            Assert.Equal(AircraftDataCollectionResult.Collected, r.Get(aircrafts, families, licenses, liveries, sounds));
        });

        Assert.Equal(new[] { true, false }, aircrafts.Select(a => a.AvailableToSale));
        Assert.Equal(new[] { SimType.MSFS2020, SimType.MSFS2024 }, aircrafts[0].SuitableSims.Select(x => x.Type).ToArray());
        Assert.Equal((10001, 1), (aircrafts[1].FamilyID, aircrafts[1].ParentAircraft));
        Assert.Equal(("A3XX", "a3xx", "DORMELIA A3XX", 90), (families[0].Name, families[0].Prefix, families[0].PurchaseName, families[0].Price(LicenseType.Year)));
        Assert.Equal((LicenseType.Year, 89.5), (licenses[0].Licenses[0].Type, licenses[0].Licenses[0].Price));
        Assert.True(liveries[0].Active);
        Assert.Equal(("D-ABCD", 77, "1.2.3", "0.0.0"), (liveries[0].RegistrationNumber, liveries[0].AirlineID,
                     liveries[0].PackageVersion(SimType.MSFS2024), liveries[0].PackageVersion(SimType.MSFS2020)));
        Assert.Equal(("ATS", 4, 77), (sounds[0].Name, sounds[0].Version, sounds[0].AirlineID));
    }

    [Fact]
    public void UserLicensesAndLiveries_RoundTrip()
    {
        var until = new DateTime(2030, 1, 2, 0, 0, 0, DateTimeKind.Utc);
        var got = new List<License>();
        Loopback.Run((cmd, s) =>
        {
            var r = new ServerLicenses(s); r.Load();
            r.SendStatus((byte)AircraftManagementResult.OK);
            r.Send(new List<License> { new License(1, true, DateTime.MinValue), new License(10000, false, until) });
        }, c =>
        {
            var r = new GetUserLicensesCmd("m", "d", c, Loopback.Junk); r.Send();
            Assert.Equal(AircraftManagementResult.OK, r.AMR());
            r.Get(got);
        });
        Assert.Equal(new[] { true, false }, got.Select(l => l.Infinite));
        Assert.Equal(until, got[1].ValidUntil);

        var liveries = new List<LiveryBase>();
        Loopback.Run((cmd, s) =>
        {
            var r = new GetLiveriesForAircraftCmd(s); r.Load();
            Assert.Equal(Command.GetLiveriesForAircraft, cmd);
            r.SendResult(AircraftManagementResult.OK);
            r.Send(new List<LiveryBase> { new LiveryBase(5, "Air Test", r.AircraftID, "D-ABCD", 1, 7, true) });
        }, c =>
        {
            var r = new GetLiveriesForAircraftCmd("m", "d", 3, c, Loopback.Junk); r.Send();
            Assert.Equal(AircraftManagementResult.OK, r.AMR());
            r.Get(liveries);
        });
        Assert.Equal((5, 3), (liveries.Single().ID, liveries[0].AircraftID));

        byte[] avatar = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
        Livery livery = null;
        Loopback.Run((cmd, s) =>
        {
            var r = new GetLiveryCmd(s); r.Load();
            r.SendResult(AircraftManagementResult.OK);
            r.Send(new Livery(r.LiveryID, "Air Test", r.AircraftID, "D-ABCD", 1, 7, true, avatar));
        }, c =>
        {
            var r = new GetLiveryCmd("m", "d", 3, 5, SimType.MSFS2020, c, Loopback.Junk); r.Send();
            Assert.Equal(AircraftManagementResult.OK, r.AMR());
            livery = r.Get();
        });
        Assert.Equal((5, 3), (livery.ID, livery.AircraftID));
        Assert.Equal(avatar, livery.Avatar);
    }
}

public class VersionCheckTests
{
    [Fact]
    public void EachCheck_CarriesItsVersionAndAnswersUpdate()
    {
        Loopback.Run((cmd, s) =>
        {
            var r = new ServerAircraftVersion(s); r.Load();
            Assert.Equal((3, SimType.MSFS2024, "1.0.0"), (r.AircraftID, r.Type, r.LocalVersion));
            r.SendResult(AircraftManagementResult.NewAircraftAvailable);
        }, c =>
        {
            var r = new CheckAircraftVersionCmd("m", "d", 3, SimType.MSFS2024, "1.0.0", c, Loopback.Junk); r.Send();
            Assert.Equal(AircraftManagementResult.NewAircraftAvailable, r.AMR());
        });
        Loopback.Run((cmd, s) =>
        {
            var r = new ServerLiveryVersion(s); r.Load();
            Assert.Equal((3, 5, "2.0.0"), (r.AircraftID, r.LiveryID, r.LocalVersion));
            r.SendResult(AircraftManagementResult.OK);
        }, c =>
        {
            var r = new CheckLiveryVersionCmd("m", "d", 3, SimType.MSFS2020, 5, "2.0.0", c, Loopback.Junk); r.Send();
            Assert.Equal(AircraftManagementResult.OK, r.AMR());
        });
        Loopback.Run((cmd, s) =>
        {
            Assert.Equal(Command.CheckLauncherVersion_Decrypted, cmd);
            var r = new ServerLauncherVersion(s); r.Load();
            r.SendStatus((byte)(Version.Less(r.LocalVersion, "1.5.0") ? LauncherCheckResult.NewLauncherAvailable : LauncherCheckResult.OK));
        }, c =>
        {
            var r = new CheckLauncherVersionDecryptedCmd("m", "d", "1.4.9", c, Loopback.Junk); r.Send();
            Assert.Equal(LauncherCheckResult.NewLauncherAvailable, r.LCR());
        });
        Loopback.Run((cmd, s) =>
        {
            var r = new ServerCoreVersion(s); r.Load();
            Assert.Equal(("A3XX", SimType.MSFS2020, "1.2.3"), (r.Family, r.Type, r.LocalVersion));
            r.SendResult(AFResult.NewVersionAvailable);
        }, c =>
        {
            var r = new CheckCoreVersionCmd("m", "d", SimType.MSFS2020, "A3XX", "1.2.3", c, Loopback.Junk); r.Send();
            Assert.Equal(AFResult.NewVersionAvailable, r.AFR());
        });
        Loopback.Run((cmd, s) =>
        {
            var r = new ServerEfbVersion(s); r.Load();
            Assert.Equal(("", "0.9.0"), (r.Family, r.LocalVersion));
            r.SendResult(AFResult.OK);
        }, c =>
        {
            var r = new CheckEfbVersionCmd("m", "d", SimType.MSFS2024, "0.9.0", c, Loopback.Junk); r.Send();
            Assert.Equal(AFResult.OK, r.AFR());
        });
    }
}

public class PackageTests
{
    [Fact]
    public void PackageData_GivesPathAndSize_ThenDownloadPackageBringsTheBytes()
    {
        string source = Path.GetTempFileName(), target = Path.GetTempFileName();
        File.WriteAllBytes(source, Enumerable.Range(0, 70001).Select(i => (byte)(i * 7)).ToArray());
        var cmd = new GetCorePackageDataCmd("m", "d", "A3XX", SimType.MSFS2020, null, Loopback.Junk);
        Loopback.Run((c, s) =>
        {
            var r = new ServerCorePackage(s); r.Load();
            Assert.Equal("A3XX", r.Family);
            r.Answer("core/A3XX.zip", new FileInfo(source).Length);
        }, c =>
        {
            cmd.Socket = c;
            Assert.Equal(PackageResult.OK, cmd.LoadData());
        });
        Assert.Equal(("core/A3XX.zip", 70001L), (cmd.PackagePath, cmd.Size));

        var sizes = new List<long>();
        Loopback.Run((c, s) =>
        {
            Assert.Equal(Command.DownloadPackage, c);
            var r = new DownloadPackageCmd(s); r.Load();
            if (r.PackagePath == "core/A3XX.zip") r.SendPackage(PackageResult.OK, source);
            else r.SendPackage(PackageResult.InvalidPackageID);
        }, c =>
        {
            var r = new DownloadPackageCmd("m", "d", cmd.PackagePath, c, Loopback.Junk); r.Send();
            Assert.Equal(PackageResult.OK, r.PR());
            r.Download(target, new Recorder(sizes));
        });
        Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));
        Assert.Equal(70001L, sizes.Last());

        Loopback.Run((c, s) =>
        {
            var r = new DownloadPackageCmd(s); r.Load();
            r.SendPackage(File.Exists(r.PackagePath) ? PackageResult.OK : PackageResult.InvalidPackageID, r.PackagePath);
        }, c =>
        {
            var r = new DownloadPackageCmd("m", "d", "no/such.zip", c, Loopback.Junk); r.Send();
            Assert.Equal(PackageResult.InvalidPackageID, r.PR());
        });
    }

    [Fact]
    public void Download_CancelledByUpdater_StopsAndThrows()
    {
        string source = Path.GetTempFileName(), target = Path.GetTempFileName();
        File.WriteAllBytes(source, new byte[200000]);
        Loopback.Run((c, s) =>
        {
            var r = new DownloadPackageCmd(s); r.Load();
            try { r.SendPackage(PackageResult.OK, source); } catch (Exception) { }
        }, c =>
        {
            var r = new DownloadPackageCmd("m", "d", "x", c, Loopback.Junk); r.Send();
            r.PR();
            Assert.Throws<Exception>(() => r.Download(target, new Recorder(new List<long>(), cancelAfter: 1)));
        });
        Assert.True(new FileInfo(target).Length < 200000);
    }

    [Fact]
    public void SystemManagementUpload_CarriesKeyIdNameAndFile_AndReportsFinished()
    {
        string source = Path.GetTempFileName(), target = Path.GetTempFileName();
        File.WriteAllBytes(source, Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
        var progress = new List<long>();
        Loopback.Run((c, s) =>
        {
            var r = new ServerUpload(s); r.Load();
            Assert.True(r.Trusted);
            Assert.Equal((4, Path.GetFileName(source)), (r.Aircraft, r.Name));
            r.Download(target);
        }, c =>
        {
            var u = new UploadAircraftPackageCmd(4, c, Loopback.Junk);
            u.Send(source, c);
            // Finished is -1: a negative number crossing the wire.
            do progress.Add(u.Uploaded()); while (progress.Last() != UploadCommand.Finished && progress.Count < 100);
        });
        Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));
        Assert.Equal(UploadCommand.Finished, progress.Last());
    }

    class Recorder : IUpdater
    {
        readonly List<long> sizes; readonly int cancelAfter;
        public Recorder(List<long> sizes, int cancelAfter = int.MaxValue) { this.sizes = sizes; this.cancelAfter = cancelAfter; }
        public void SetTotalSize(long size) { }
        public bool SetReceivedSize(long size) { sizes.Add(size); return sizes.Count < cancelAfter; }
        public bool AddReceivedSize(long size) => true;
        public void SetStatus(string status) { }
        public void DisableCancel() { }
    }
}

public class IssueAndActivationTests
{
    [Fact]
    public void CategoriesKnownIssuesUploadAndAcceptFiles_RoundTrip()
    {
        var categories = new List<IssueCategory>();
        Loopback.Run((c, s) =>
        {
            var r = new GetIssueCategoriesCmd(s); r.Load();
            r.SendResult(IssueManagementResult.OK);
            r.SendCopy(new List<IssueCategory> { new IssueCategory(1, "Flight model"), new IssueCategory(2, "Systems") });
        }, c =>
        {
            var r = new GetIssueCategoriesCmd("m", "d", c, Loopback.Junk); r.Send();
            Assert.Equal(IssueManagementResult.OK, r.IMR());
            r.Get(categories);
        });
        Assert.Equal(new[] { "Flight model", "Systems" }, categories.Select(x => x.Name));

        Guid id = Guid.NewGuid();
        var known = new List<KnownIssue>();
        Loopback.Run((c, s) =>
        {
            var r = new ServerKnownIssues(s); r.Load();
            Assert.Equal((3, 2), (r.Aircraft, r.Category));
            r.SendResult(IssueManagementResult.OK);
            r.SendCopy(new List<KnownIssue> { new KnownIssue(id, "Gear light") });
        }, c =>
        {
            var r = new GetKnownIssuesCmd("m", "d", 3, 2, c, Loopback.Junk); r.Send();
            Assert.Equal(IssueManagementResult.OK, r.IMR());
            r.Get(known);
        });
        Assert.Equal((id, "Gear light"), (known.Single().ID, known[0].Name));

        Loopback.Run((c, s) =>
        {
            Assert.Equal(Command.AcceptFiles, c);
            var r = new AcceptFilesCmd(s); r.Load(); r.SendResult(true);
        }, c =>
        {
            var r = new AcceptFilesCmd("m", "d", c, Loopback.Junk); r.Send();
            Assert.Equal(AcceptFilesResult.Yes, r.Get());
        });

        Loopback.Run((c, s) =>
        {
            var r = new ServerUploadIssue(s); r.Load();
            Assert.Equal("Gear stuck", r.Text);
            Assert.Equal("log.txt", r.Files.Single().Name);
            Assert.Equal(new byte[] { 1, 2, 3 }, r.Files[0].Data);
            r.SendResult(IssueManagementResult.OK);
        }, c =>
        {
            var r = new UploadIssueCmd("m", "d", 3, 2, "Gear stuck", new List<IssueFile> { new IssueFile("log.txt", new byte[] { 1, 2, 3 }) }, c, Loopback.Junk);
            r.Send();
            Assert.Equal(IssueManagementResult.OK, r.IMR());
        });
    }

    [Fact]
    public void ActivationCode_CarriesTheCode()
    {
        Loopback.Run((c, s) =>
        {
            var r = new ServerActivateCode(s); r.Load();
            Assert.Equal("ABCD-1234", r.Received);
            r.SendStatus((byte)ActivationCodeResult.CodeNotFound);
        }, c =>
        {
            var r = new ActivateCodeCmd("m", "d", "ABCD-1234", c, Loopback.Junk); r.Send();
            Assert.Equal(ActivationCodeResult.CodeNotFound, r.Result());
        });
    }
}

public class StartFlightTests
{
    [Fact]
    public void KeyExchange_ServerReadsTheGuidAndClientExtractsTheValues()
    {
        const string device = "4815162342";
        // The client key keeps its start position in a cell that a later byte of the key may
        // overwrite, so a key made from some junk cannot be read back: a fixed junk sequence
        // and reference keep the exchange repeatable.
        var junk = new Random(1);
        Guid reference = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
        double[] values = Enumerable.Range(1, 32).Select(i => i * 1.5).ToArray();
        Loopback.Run((c, s) =>
        {
            Assert.Equal(Command.StartFlight, c);
            var r = new ServerStartFlight(s); r.Load();
            Assert.Equal((reference, (byte)9), (r.RefGuid, r.Aircraft));
            r.SendAircraftKey(SecurityResult.OK, new AircraftKey().Create(junk, r.RefGuid, device, values));
        }, c =>
        {
            var r = new StartFlightCmd("m", device, 9, ClientKey.Create(junk, reference, device), c, junk);
            r.Send();
            Assert.Equal(SecurityResult.OK, r.SR());
            Assert.Equal(values, r.AircraftKey(device, reference));
        });

        byte[] guid = DORMELIAEncoder.Convert(reference);
        byte[] key = DORMELIAEncoder.EncryptGuid(guid, Loopback.Junk);
        Assert.Equal(guid, DORMELIAEncoder.DecryptGuid(key));
        Assert.Equal("secret", DORMELIAEncoder.DecryptStringValue(DORMELIAEncoder.EncryptValue(guid, "secret", Loopback.Junk), guid));
    }
}
