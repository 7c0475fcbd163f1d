using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor.Services;

namespace HarvestingAgent.Tests;

internal static class MudTestContext
{
    /// <summary>A bUnit context with MudBlazor's services; dispose it with await using, as they dispose only asynchronously.</summary>
    public static BunitContext Create()
    {
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        return context;
    }

    public static void ClickButton<T>(this IRenderedComponent<T> component, string text) where T : IComponent =>
        component.FindAll("button").First(button => button.TextContent.Trim() == text).Click();
}
