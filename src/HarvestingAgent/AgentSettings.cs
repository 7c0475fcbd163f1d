using System.Text.Json;

namespace HarvestingAgent;

public sealed class AgentSettingsDocument
{
    public int ListenPort { get; set; } = 5080;
}

public static class AgentSettingsPaths
{
    /// <summary>The one settings file, beside the agent's executable.</summary>
    public static string SettingsFilePath { get; } = Path.Combine(AppContext.BaseDirectory, "agentsettings.json");
}

/// <summary>The settings file on disk: every snapshot is read anew, so hand edits show on reload.</summary>
public sealed class AgentSettingsStore
{
    private static readonly JsonSerializerOptions _jsonOptions = new() { WriteIndented = true };
    private readonly string _filePath;

    public AgentSettingsStore(string filePath) => _filePath = filePath;

    public AgentSettingsDocument GetSnapshot() =>
        File.Exists(_filePath)
            ? JsonSerializer.Deserialize<AgentSettingsDocument>(File.ReadAllText(_filePath)) ?? new()
            : new();

    public void Replace(AgentSettingsDocument document) =>
        File.WriteAllText(_filePath, JsonSerializer.Serialize(document, _jsonOptions));
}

public sealed class AgentStartupContext
{
    public required int ListenPortAtStartup { get; init; }
}
