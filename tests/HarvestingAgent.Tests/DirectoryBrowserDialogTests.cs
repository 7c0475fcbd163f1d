/*
 * Drives the Home page's Browse button and the dialog that MudDialogProvider renders, through a
 * real temporary folder tree. The test selects the current folder, opens a child, goes up, selects
 * a row, and finally browses to a folder that doesn't exist.
 */
using Bunit;
using HarvestingAgent.Components.Pages;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace HarvestingAgent.Tests;

public class DirectoryBrowserDialogTests
{
    [Fact]
    public async Task OpensGoesUpSelectsAndWarnsAboutAMissingFolder()
    {
        await using var context = MudTestContext.Create();
        // "a" is created after "b" but is expected first, which shows that the listing is sorted.
        var root = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(root, "b"));
        Directory.CreateDirectory(Path.Combine(root, "a", "inner"));
        context.Services.AddSingleton<DirectoryBrowserService>();
        var dialogs = context.Render<MudDialogProvider>();
        var home = context.Render<Home>();
        // WaitForAssertion retries, because the dialog renders asynchronously after each click.
        void AssertListed(params string[] names) => dialogs.WaitForAssertion(() =>
            Assert.Equal(names, dialogs.FindAll("td[data-label=Name]").Select(cell => cell.TextContent)));

        void AssertChosen(string path) => home.WaitForAssertion(() => Assert.Equal(path, home.Find("input").GetAttribute("value")));

        // The typed path ends with a separator, yet the test expects it back without one.
        home.Find("input").Change(root + Path.DirectorySeparatorChar);
        home.ClickButton("Browse");
        AssertListed("a", "b");
        dialogs.ClickButton("Select this folder");
        AssertChosen(root);

        home.ClickButton("Browse");
        AssertListed("a", "b");
        // ClickButton takes the first button whose text matches, so this opens row "a" and shows
        // its only child, "inner".
        dialogs.ClickButton("Open");
        AssertListed("inner");
        dialogs.ClickButton("Up");
        AssertListed("a", "b");
        // The whole trimmed text must match, so this hits the first row's "Select" and not "Select
        // this folder".
        dialogs.ClickButton("Select");
        AssertChosen(Path.Combine(root, "a"));

        var missing = Path.Combine(root, "missing");
        home.Find("input").Change(missing);
        home.ClickButton("Browse");
        // The missing folder is named in an alert instead of being listed.
        dialogs.WaitForAssertion(() => Assert.Contains(missing, dialogs.Find(".mud-alert").TextContent));
        dialogs.ClickButton("Cancel");
        dialogs.WaitForAssertion(() => Assert.Empty(dialogs.FindAll(".mud-dialog")));
        // Cancel closes the dialog and leaves the typed path unchanged.
        AssertChosen(missing);
        Directory.Delete(root, recursive: true);
    }
}
