using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.CellSets.SerializationModel;

namespace GarmeFen.Resources.Olap.SerializationModel;

/// <summary>
/// Stored form of an item bound to one cube connection (calculated members, named sets, cell sets):
/// the resource's id, name and description and the cube connection. OlapResourceConversion fills it
/// (WithSerializedOlapResourceProperties) and reads it back (ApplyDomainOlapResourceProperties).
/// </summary>
public abstract record OlapResource : Resource
{
    /// <summary>
    /// Null when the item has no connection.
    /// </summary>
    public CubeConnection? Connection { get; init; }
}
