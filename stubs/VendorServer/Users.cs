using Commands;

namespace VendorServer;

/// <summary>
/// The stand-in's user table, kept in a tab-separated file: mail, device id, confirmed, the
/// pending confirmation code, and a pending new mail or new device. Confirmation codes are
/// "mailed" to a file per address and printed.
/// </summary>
public class Users
{
    class User
    {
        public string Mail = "", Device = "", NewMail = "", NewDevice = "";
        public bool Confirmed;
        public Guid Code;
    }

    readonly string file, mailFolder;
    readonly List<User> users = new List<User>();

    public Users(string file, string mailFolder)
    {
        this.file = file;
        this.mailFolder = mailFolder;
        if (!File.Exists(file))
            return;
        foreach (var line in File.ReadAllLines(file))
        {
            var f = line.Split('\t');
            if (f.Length == 6)
                users.Add(new User { Mail = f[0], Device = f[1], Confirmed = f[2] == "1", Code = Guid.Parse(f[3]), NewMail = f[4], NewDevice = f[5] });
        }
    }

    User ByMail(string mail) => users.Find(u => string.Equals(u.Mail, mail, StringComparison.OrdinalIgnoreCase));

    void Save()
    {
        File.WriteAllLines(file, users.Select(u => string.Join("\t", u.Mail, u.Device, u.Confirmed ? "1" : "0", u.Code, u.NewMail, u.NewDevice)));
    }

    void MailCode(User u, string address)
    {
        u.Code = Guid.NewGuid();
        Directory.CreateDirectory(mailFolder);
        File.WriteAllText(Path.Combine(mailFolder, address + ".txt"), u.Code.ToString());
        Console.WriteLine("Confirmation code for " + address + ": " + u.Code);
    }

    public RegistrationStatus Status(string mail, string device)
    {
        lock (users)
        {
            var u = ByMail(mail);
            if (u != null)
                return !u.Confirmed ? RegistrationStatus.Waiting
                     : u.Device == device ? RegistrationStatus.Registered : RegistrationStatus.InvalidHardware;
            return users.Exists(x => string.Equals(x.NewMail, mail, StringComparison.OrdinalIgnoreCase))
                ? RegistrationStatus.InvalidMail : RegistrationStatus.NotRegistered;
        }
    }

    public RegistrationStatus Register(string mail, string device)
    {
        lock (users)
        {
            var u = ByMail(mail);
            if (u != null && u.Confirmed)
                return Status(mail, device);
            if (mail.Length == 0)
                return RegistrationStatus.Failed;
            if (u == null)
                users.Add(u = new User { Mail = mail });
            u.Device = device;
            MailCode(u, mail);
            Save();
            return RegistrationStatus.Waiting;
        }
    }

    public UpdateStatus Update(Command cmd, string mail, string device)
    {
        lock (users)
        {
            User u;
            if (cmd == Command.UpdateMail)
            {
                u = users.Find(x => x.Confirmed && x.Device == device);
                if (u == null || ByMail(mail) != null)
                    return UpdateStatus.InvalidMail;
                u.NewMail = mail;
                MailCode(u, mail);
                Save();
                return UpdateStatus.CanUpdate;
            }
            u = ByMail(mail);
            if (u == null || !u.Confirmed)
                return UpdateStatus.InvalidMail;
            if (cmd == Command.UpdateDeprecatedHardware)
                u.Device = device;
            else
            {
                u.NewDevice = device;
                MailCode(u, mail);
            }
            Save();
            return cmd == Command.UpdateDeprecatedHardware ? UpdateStatus.OK : UpdateStatus.CanUpdate;
        }
    }

    public ConfirmationStatus Confirm(Command cmd, string mail, string device, Guid code)
    {
        lock (users)
        {
            var u = cmd == Command.ConfirmMail
                ? users.Find(x => string.Equals(x.NewMail, mail, StringComparison.OrdinalIgnoreCase))
                : ByMail(mail);
            bool pending = u != null && (cmd == Command.ConfirmUser ? !u.Confirmed
                                       : cmd == Command.ConfirmMail || u.NewDevice == device);
            if (!pending || u.Code != code || code == Guid.Empty)
                return ConfirmationStatus.InvalidData;
            if (cmd == Command.ConfirmMail)
                u.Mail = mail;
            if (cmd == Command.ConfirmHardware)
                u.Device = device;
            u.Confirmed = true;
            u.Code = Guid.Empty;
            u.NewMail = u.NewDevice = "";
            Save();
            return ConfirmationStatus.Confirmed;
        }
    }
}
