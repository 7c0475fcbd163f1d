using System.Net;
using HarvestingAgent;
using HarvestingAgent.Components;
using Microsoft.AspNetCore.Http.HttpResults;
using MudBlazor.Services;

var builder = WebApplication.CreateBuilder(args);

// MudBlazor's files come from the package, also when the build output runs outside Development.
builder.WebHost.UseStaticWebAssets();

var store = new AgentSettingsStore(AgentSettingsPaths.SettingsFilePath);
var listenPort = store.GetSnapshot().ListenPort;
builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, listenPort));

builder.Services.AddMudServices();
builder.Services.AddSingleton(store);
builder.Services.AddSingleton(new AgentStartupContext { ListenPortAtStartup = listenPort });
builder.Services.AddSingleton<DirectoryBrowserService>();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();

app.UseExceptionHandler("/Error", createScopeForErrors: true);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

// No page matches: the Router renders its NotFound content.
app.MapFallback(() => new RazorComponentResult<App> { StatusCode = StatusCodes.Status404NotFound });

app.Run();
