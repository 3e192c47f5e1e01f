/*
 * Options for processing a cube; both flags default to false when absent from JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

public record CubeProcessOptions
{
    public bool ProcessOffline { get; init; } = false;
    public bool CreateBackup { get; init; } = false;
}
