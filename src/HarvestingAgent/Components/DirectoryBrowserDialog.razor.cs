/*
 * Lets the user pick a directory in a modal dialog. On start it lists the children of the
 * normalized initial path, or the roots when no path is given. Each navigation step runs the
 * service listing on a worker thread. It then replaces the current path, items and error together
 * and re-renders. Selecting closes the cascaded dialog with a path as its result, and cancelling
 * closes it without one.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace HarvestingAgent.Components;

public partial class DirectoryBrowserDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;

    [Parameter]
    public string? InitialPath { get; set; }

    private string _currentPath = string.Empty;
    private List<DirectoryBrowserNode> _items = [];
    private string? _error;

    protected override async Task OnInitializedAsync()
    {
        if (!string.IsNullOrWhiteSpace(InitialPath))
        {
            // Returns right after navigating so the roots do not replace the initial listing.
            await NavigateAsync(PathNormalization.NormalizeDirectoryPath(InitialPath));
            return;
        }

        await LoadRootsAsync();
    }

    private async Task LoadRootsAsync()
    {
        var result = await Task.Run(BrowserService.ListRoots);
        _currentPath = result.CurrentPath;
        _items = result.Items.ToList();
        _error = result.Error;
        await InvokeAsync(StateHasChanged);
    }

    private async Task NavigateAsync(string path)
    {
        var result = await Task.Run(() => BrowserService.ListChildren(path));
        _currentPath = result.CurrentPath;
        _items = result.Items.ToList();
        _error = result.Error;
        await InvokeAsync(StateHasChanged);
    }

    private async Task GoUpAsync()
    {
        var parent = BrowserService.GetParentPath(_currentPath);
        // An empty parent means the current path is a root, so going up shows the root list
        // instead.
        if (string.IsNullOrEmpty(parent))
        {
            await LoadRootsAsync();
            return;
        }

        await NavigateAsync(parent);
    }

    private void SelectCurrent()
    {
        // An empty path is the roots view, which has no single directory to return, so selecting
        // is ignored.
        if (_currentPath == string.Empty)
        {
            return;
        }

        MudDialog.Close(DialogResult.Ok(_currentPath));
    }

    private void Select(string path)
    {
        // The path is normalized here, while SelectCurrent returns the current path as the service
        // reported it.
        MudDialog.Close(DialogResult.Ok(PathNormalization.NormalizeDirectoryPath(path)));
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }

    [Inject]
    private DirectoryBrowserService BrowserService { get; set; } = default!;
}
