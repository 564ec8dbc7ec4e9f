using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxreLio;
using IxreLio.Controls;
using Newtonsoft.Json.Linq;
using Xunit;
using Launcher = global::IxreLio.IxreLio;

namespace LauncherTests;

[Collection("launcher")]
public class SupportTests
{
    static SupportPage Page(Launcher app) => Run.Get<SupportPage>(app, "supportPage");

    static FlatComboBox Categories(Launcher app) => Run.Get<FlatComboBox>(Page(app), "cbCategories");

    static bool CanSubmit(Launcher app) => Run.Get<Button>(Page(app), "btnSubmit").Enabled;

    static Launcher OpenSupport(World world)
    {
        Launcher app = Run.Start("pilot@example.com");
        Run.Get<ImageRadioButton>(app, "btnSupport").Press();
        Application.DoEvents();
        return app;
    }

    [Fact]
    public void Issue_WithCategoryKnownIssuesAndAFile_ReachesTheServer()
    {
        using var world = new World(users: World.User("pilot@example.com", World.Device()));
        string attachment = world.Dir + "flight.log";
        File.WriteAllText(attachment, "gear unsafe light at 3000 ft");
        Launcher app = OpenSupport(world);
        try
        {
            var names = Enumerable.Range(0, Categories(app).ItemsCount).Select(i => Categories(app).GetItem(i).ToString()).ToArray();
            Assert.Equal(new[] { "Select an issue category", "Flight model", "Systems", "Visuals" }, names);
            Categories(app).SelectItem(2);
            Assert.Equal(3, Run.Get<DORMELIAListView>(Page(app), "clvKnownIssues").ItemsCount());

            Run.Get<List<string>>(Page(app), "filesToSubmit").Add(attachment);
            Run.Get<TextBox>(Page(app), "tbDescription").Text = "Gear light stays on";
            Assert.True(CanSubmit(app));
            List<string> shown;
            // The log is still open for writing, as a running logger holds it.
            using (new FileStream(attachment, FileMode.Open, FileAccess.Write, FileShare.Read))
                shown = Run.Answering(DialogResult.OK, () => Run.Call(Page(app), "btnSubmit_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "Thank you! Your issue has been submitted." }, shown);

            string issue = Directory.GetDirectories(world.State + "/issues").Single();
            Assert.Equal("pilot@example.com / aircraft 1 / category 2\nGear light stays on", File.ReadAllText(issue + "/description.txt"));
            Assert.Equal("gear unsafe light at 3000 ft", File.ReadAllText(issue + "/flight.log"));
            Assert.Equal("Select an issue category", Categories(app).SelectedItem.ToString());
            Assert.False(CanSubmit(app));

            // A file alone, with no description, is enough.
            Categories(app).SelectItem(2);
            Run.Get<List<string>>(Page(app), "filesToSubmit").Add(attachment);
            Run.Get<TextBox>(Page(app), "tbDescription").Text = "";
            Assert.True(CanSubmit(app));
            shown = Run.Answering(DialogResult.OK, () => Run.Call(Page(app), "btnSubmit_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "Thank you! Your issue has been submitted." }, shown);
            Assert.Equal(2, Directory.GetDirectories(world.State + "/issues").Length);
        }
        finally
        {
            Run.Quit(app);
        }
    }

    [Fact]
    public void Submit_NeedsACategory_TheKnownIssuesReadToTheEnd_AndADescription()
    {
        using var world = new World(json =>
        {
            var issues = (JArray)json["known_issues"];
            for (int i = 0; i < 60; i++)
                issues.Add(new JObject { ["aircraft"] = 1, ["category"] = i < 30 ? 1 : 3, ["id"] = Guid.NewGuid().ToString(), ["name"] = "Known issue " + i });
        }, World.User("pilot@example.com", World.Device()));
        Launcher app = OpenSupport(world);
        try
        {
            var description = Run.Get<TextBox>(Page(app), "tbDescription");
            description.Text = "Roll on takeoff";
            Assert.False(CanSubmit(app));

            Categories(app).SelectItem(1);
            description.Text = "Roll on takeoff";
            Assert.False(CanSubmit(app));

            var issues = Run.Get<DORMELIAListView>(Page(app), "clvKnownIssues");
            for (int i = 0; i < 40; i++)
                Run.Call(issues, "_ScrollDown", 1, false);
            Assert.True(CanSubmit(app));

            // Another category's known issues are unread again; a drag past the end stops the
            // slider at the end of its bar and the last issue at the bottom of the list.
            Categories(app).SelectItem(3);
            Assert.False(CanSubmit(app));
            Run.Call(issues, "_ScrollDown", 10000, true);
            Assert.Equal(Run.Get<Control>(issues, "scrollBar").Height, Run.Get<Control>(issues, "slider").Bottom);
            Assert.InRange(((Control)issues.GetItem(issues.ItemsCount() - 1)).Bottom - issues.ClientRectangle.Height, 0, 1);

            description.Text = "";
            Assert.False(CanSubmit(app));
        }
        finally
        {
            Run.Quit(app);
        }
    }
}
