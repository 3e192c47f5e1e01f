using System.Collections.Generic;

namespace ObmeDor.CubeModel;

/// <summary>
/// One attribute of a cube dimension: ids, captions, ordering, its key/name/value columns, the
/// attribute it is a property of and the attribute it is ordered by (argument order as the cube
/// model builders pass them).
/// </summary>
public record DimensionAttribute(
    AttributeId Id,
    AttributeName Name,
    CLocalizedString Caption,
    CLocalizedString Description,
    OrderBy OrderBy,
    AttributeDisplayType AttributeDisplayType,
    IReadOnlyList<CColumn> KeyColumns,
    CColumn NameColumn,
    CColumn ValueColumn,
    AttributeType AttributeType,
    AttributeId PropertyOf = null,
    AttributeId OrderByAttribute = null,
    bool Translate = false,
    bool IsHierarchyOrdered = true,
    bool IsKey = false);
