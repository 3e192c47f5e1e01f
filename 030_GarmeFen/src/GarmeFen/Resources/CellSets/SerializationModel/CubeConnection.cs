/*
 * Init-only record naming a database and a cube, each with a caption, plus an optional model
 * server reference.
 */
using GarmeFen.Core.Resources.SerializationModels;

namespace GarmeFen.Resources.CellSets.SerializationModel;

public record CubeConnection
{
    public ResourceReference? ModelServer { get; init; }

    /// <summary>
    /// The string properties default to empty, so a value that is never set reads as empty rather
    /// than null.
    /// </summary>
    public string Database { get; init; } = string.Empty;

    public string DatabaseCaption { get; init; } = string.Empty;

    public string Cube { get; init; } = string.Empty;

    public string CubeCaption { get; init; } = string.Empty;
}
