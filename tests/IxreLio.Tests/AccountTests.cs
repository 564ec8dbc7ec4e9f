using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commands;
using IxreLio;
using IxreLio.Controls;
using IxreLio.Pages;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

/// <summary>
/// The Account page's jobs as a user does them: a value typed into a field, then its button.
/// </summary>
[Collection("launcher")]
public class AccountTests
{
    static AccountPage Page(Launcher app) => Run.Get<AccountPage>(app, "accountPage");

    static DORMELIAField Field(Launcher app, string name) => Run.Get<DORMELIAField>(Page(app), name);

    static void Type(Launcher app, string field, string text) => Run.Get<TextBox>(Field(app, field), "tbValue").Text = text;

    static bool CanPress(Launcher app, string field) => Run.Get<FlatButton>(Field(app, field), "btnAction").Enabled;

    static System.Collections.Generic.List<string> Press(Launcher app, string field) =>
        Run.Answering(DialogResult.Yes, () => Run.Call(Field(app, field), "btnAction_Click", null, EventArgs.Empty));

    static bool Navigation(Launcher app) =>
        new[] { "btnStore", "btnLibrary", "btnSupport", "btnAccount" }.All(b => Run.Get<ImageRadioButton>(app, b).Enabled);

    [Fact]
    public void Register_WithTheMailedCode_SavesTheMailAndOpensTheStore()
    {
        using var world = new World();
        Launcher app = Run.Start();
        try
        {
            Type(app, "cfMail", "not-a-mail");
            Assert.False(CanPress(app, "cfMail"));
            Type(app, "cfMail", "new@example.com");
            Assert.True(CanPress(app, "cfMail"));
            var shown = Press(app, "cfMail");
            Assert.Contains(shown, t => t.Contains("confirmation code has been sent"));
            Assert.Equal((RegistrationStatus.NotRegistered, ConfirmationStatus.Waiting), (app.UMC.CurrentRegStatus, app.UMC.CurrentConfStatus));

            Type(app, "cfCode", world.MailedCode("new@example.com"));
            shown = Press(app, "cfCode");
            Assert.Contains("Registration completed.", shown);
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.Contains("new@example.com", File.ReadAllText(World.Root + "Settings.dormelia"));
            Assert.Same(Run.Get<StorePage>(app, "storePage"), Run.Get<LauncherPage>(app, "m_currentPage"));
            Assert.True(Navigation(app));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void WrongCode_ShowsTheFailure_AndTheMailedCodeThenRegisters()
    {
        using var world = new World();
        Launcher app = Run.Start();
        try
        {
            Type(app, "cfMail", "new@example.com");
            Press(app, "cfMail");
            Type(app, "cfCode", Guid.NewGuid().ToString());
            var shown = Press(app, "cfCode");
            Assert.Contains(shown, t => t.StartsWith("Registration failed.") && t.Contains("InvalidData"));
            Assert.Equal((RegistrationStatus.NotRegistered, ConfirmationStatus.Waiting), (app.UMC.CurrentRegStatus, app.UMC.CurrentConfStatus));
            Assert.False(Run.Get<ImageRadioButton>(app, "btnStore").Enabled);

            Type(app, "cfCode", world.MailedCode("new@example.com"));
            Assert.Contains("Registration completed.", Press(app, "cfCode"));
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.StartsWith("new@example.com\t" + app.Settings.SysInfo.MACAddress + "\t1\t", File.ReadAllText(world.State + "/users.txt"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void ChangeMail_WithTheCodeSentToTheNewMail_KeepsTheAccountUnderIt()
    {
        using var world = new World(users: World.User("old@example.com", World.Device()));
        Launcher app = Run.Start("old@example.com");
        try
        {
            Type(app, "cfMail", "new@example.com");
            var shown = Press(app, "cfMail");
            Assert.Contains(shown, t => t.Contains("sent to the new e-mail"));
            Assert.Equal(RegistrationStatus.InvalidMail, app.UMC.CurrentRegStatus);
            Type(app, "cfCode", world.MailedCode("new@example.com"));
            Press(app, "cfCode");
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.StartsWith("new@example.com\t", File.ReadAllText(world.State + "/users.txt"));
            Assert.Contains("new@example.com", File.ReadAllText(World.Root + "Settings.dormelia"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void NewHardware_IsOffered_AndConfirmedWithTheMailedCode()
    {
        using var world = new World(users: World.User("pilot@example.com", "OLD-DEVICE"));
        Launcher app = null;
        var shown = Run.Answering(DialogResult.Yes, () => app = Run.Start("pilot@example.com"));
        try
        {
            Assert.Contains(shown, t => t.Contains("hardware change has been detected"));
            Assert.Equal((RegistrationStatus.InvalidHardware, ConfirmationStatus.Waiting), (app.UMC.CurrentRegStatus, app.UMC.CurrentConfStatus));
            Type(app, "cfCode", world.MailedCode("pilot@example.com"));
            Press(app, "cfCode");
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.Contains("pilot@example.com\t" + app.Settings.SysInfo.MACAddress + "\t", File.ReadAllText(world.State + "/users.txt"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void DeviceRegisteredUnderTheOldId_IsMovedToTheNewIdQuietly()
    {
        var settings = new Settings(new string[0]);
        settings.CloseLog();
        using var world = new World(users: World.User("pilot@example.com", settings.SysInfo.GetSuitableDeviceID()));
        Launcher app = null;
        var shown = Run.Answering(DialogResult.No, () => app = Run.Start("pilot@example.com"));
        try
        {
            Assert.Empty(shown);
            Assert.Equal(RegistrationStatus.Registered, app.UMC.CurrentRegStatus);
            Assert.Contains("pilot@example.com\t" + settings.SysInfo.MACAddress + "\t", File.ReadAllText(world.State + "/users.txt"));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void PurchaseCode_IsRefused_AndNavigationStaysUsable()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        Launcher app = Run.Start("pilot@example.com");
        try
        {
            Assert.True(Field(app, "cfActivationCode").Enabled);
            Type(app, "cfActivationCode", "DRM-1234-5678");
            var shown = Press(app, "cfActivationCode");
            Assert.Contains("Code activation failed.\nThe code was not found.", shown);
            Assert.Empty(app.Licenses);
            Assert.True(Navigation(app));
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void LauncherDocs_OpenTheLaunchersDocsFolder()
    {
        using var world = new World();
        string log = world.Dir + "explorer.log";
        Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
        Launcher app = Run.Start();
        try
        {
            Run.Call(Page(app), "btnDocs_Click", null, EventArgs.Empty);
            for (int i = 0; i < 50 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains("Launcher Guide.txt", File.ReadAllText(log));
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
