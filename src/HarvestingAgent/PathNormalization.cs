namespace HarvestingAgent;

public static class PathNormalization
{
    /// <summary>The full path, with no trailing separator beyond a root.</summary>
    public static string NormalizeDirectoryPath(string path) => Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
}
