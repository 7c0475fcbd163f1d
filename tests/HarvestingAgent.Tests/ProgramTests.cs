/*
 * Runs the whole app in memory through WebApplicationFactory and checks routing, the 404 fallback
 * and the error page. The class fixture shares one host between both tests.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;

namespace HarvestingAgent.Tests;

public class ProgramTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    [Fact]
    public async Task ServesSettingsAndAnswersAnUnknownAddressWithNotFound()
    {
        // Creating the client starts the host, so Program reads the settings file before any test
        // changes it.
        var client = factory.CreateClient();

        Assert.Contains("Agent settings", await client.GetStringAsync("/settings"));

        // No page matches this path, so the fallback answers 404 with the Router's NotFound text.
        var response = await client.GetAsync("/no-such-page");
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        Assert.Contains("Page not found.", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AnUnhandledExceptionShowsTheErrorPage()
    {
        var client = factory.CreateClient();
        try
        {
            // This overwrites the real settings file beside the test binaries. When the settings
            // page reads it, the JSON deserializer throws, and the exception handler answers 500.
            File.WriteAllText(AgentSettingsPaths.SettingsFilePath, "not json");

            var response = await client.GetAsync("/settings");

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("Something went wrong", await response.Content.ReadAsStringAsync());
        }
        finally
        {
            // Without the file, GetSnapshot returns defaults, so later runs aren't affected.
            File.Delete(AgentSettingsPaths.SettingsFilePath);
        }
    }
}
