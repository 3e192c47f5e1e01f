/*
 * Permission that grants access to a cube dimension but narrows it to the listed members of one
 * attribute, optionally filtering measures too. Every value is fixed at construction.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security;

public class AllowFilteredAccessCubeDimensionPermission : ICubeDimensionPermission
{
    public AllowFilteredAccessCubeDimensionPermission(CubeModel.CubeDimensionId cubeDimensionId, bool filterMeasures,
        CubeModel.AttributeId attributeId, IReadOnlyList<string> filterMembers, bool isDynamic)
    {
        CubeDimensionId = cubeDimensionId;
        IsDynamic = isDynamic;
        FilterMeasures = filterMeasures;
        AttributeId = attributeId;
        FilterMembers = filterMembers;
    }

    public CubeModel.CubeDimensionId CubeDimensionId { get; }
    public bool AllowAccess => true;
    public bool IsDynamic { get; }
    public bool FilterMeasures { get; }
    public CubeModel.AttributeId AttributeId { get; }
    /// <summary>
    /// The list is stored as passed, with no null or empty check.
    /// </summary>
    public IReadOnlyList<string> FilterMembers { get; }
}
