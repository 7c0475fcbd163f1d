/*
 * Renders the Settings page against a store whose file is in a temporary folder. The test saves a
 * port, reloads a hand edit, and then makes a save fail by removing the folder.
 */
using Bunit;
using HarvestingAgent.Components.Pages;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace HarvestingAgent.Tests;

public class SettingsPageTests
{
    [Fact]
    public async Task SavesThePortReloadsAHandEditAndReportsAFailedSave()
    {
        await using var context = MudTestContext.Create();
        var folder = Directory.CreateTempSubdirectory().FullName;
        var file = Path.Combine(folder, "agentsettings.json");
        context.Services.AddSingleton(new AgentSettingsStore(file));
        // The startup port is 5080, so saving 6000 should bring up the notice that the ports
        // differ.
        context.Services.AddSingleton(new AgentStartupContext { ListenPortAtStartup = 5080 });
        var page = context.Render<Settings>();

        page.Find("input").Change("6000");
        page.ClickButton("Save");
        Assert.Contains("6000", File.ReadAllText(file));
        Assert.Contains("saved listen port differs", page.Markup);

        // The store reads the file anew on each snapshot, so the reload shows this hand edit,
        // 7000.
        File.WriteAllText(file, """{ "ListenPort": 7000 }""");
        page.ClickButton("Reload from disk");
        Assert.Equal("7000", page.Find("input").GetAttribute("value"));

        // With the folder gone, File.WriteAllText throws, and the page is expected to report this
        // in an error snackbar.
        Directory.Delete(folder, recursive: true);
        page.ClickButton("Save");
        Assert.Contains(context.Services.GetRequiredService<ISnackbar>().ShownSnackbars, snackbar => snackbar.Severity == Severity.Error);
    }
}
