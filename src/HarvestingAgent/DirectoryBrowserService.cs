/*
 * Lists folders for a browsing dialog and turns file-system failures into data rather than
 * exceptions. ListRoots gives the starting view, ListChildren lists one folder's subfolders, and
 * GetParentPath lets a caller step back up, ending at the roots view when it passes a root. Each
 * listed child is probed in advance, so a folder that can't be opened carries its error message in
 * the listing.
 */
namespace HarvestingAgent;

/// <summary>A folder in a listing; Error tells why it can't be opened.</summary>
public sealed record DirectoryBrowserNode(string DisplayName, string FullPath, string? Error = null);

/// <summary>One listing: the empty CurrentPath stands for the roots view.</summary>
public sealed record DirectoryBrowserListing(string CurrentPath, IReadOnlyList<DirectoryBrowserNode> Items, string? Error = null);

public sealed class DirectoryBrowserService
{
    public DirectoryBrowserListing ListRoots()
    {
        // On Windows each logical drive, such as "C:\", is a root; on other systems "/" is the
        // only root.
        var roots = OperatingSystem.IsWindows() ? Directory.GetLogicalDrives() : ["/"];
        return new(string.Empty, roots.Select(root => new DirectoryBrowserNode(root, root)).ToList());
    }

    public DirectoryBrowserListing ListChildren(string path)
    {
        try
        {
            // Ordinal case-insensitive sorting lists "a" before "B", and each child gets its own
            // open check.
            var items = new DirectoryInfo(path).EnumerateDirectories()
                .OrderBy(folder => folder.Name, StringComparer.OrdinalIgnoreCase)
                .Select(folder => new DirectoryBrowserNode(folder.Name, folder.FullName, GetOpenError(folder.FullName)))
                .ToList();
            return new(path, items);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Only IO and access errors become an empty listing with the message; any other
            // exception propagates.
            return new(path, [], ex.Message);
        }
    }

    /// <summary>
    /// GetDirectoryName returns null for a root such as "/", so the result is empty, the same
    /// CurrentPath as the roots view.
    /// </summary>
    public string GetParentPath(string path) => Path.GetDirectoryName(path) ?? string.Empty;

    private static string? GetOpenError(string path)
    {
        try
        {
            // Requesting only the first entry is enough to trigger an access error without reading
            // the whole folder.
            _ = Directory.EnumerateDirectories(path).Any();
            return null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            return ex.Message;
        }
    }
}
