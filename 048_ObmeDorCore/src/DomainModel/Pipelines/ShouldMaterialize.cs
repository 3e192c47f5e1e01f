using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Represents whether a table should be materialized.
/// </summary>
public class ShouldMaterialize : TypedBool
{
    /// <summary>
    /// The flag is a distinct type, so it cannot be swapped for another bool argument by mistake.
    /// </summary>
    public ShouldMaterialize(bool value) : base(value)
    {
    }
}
