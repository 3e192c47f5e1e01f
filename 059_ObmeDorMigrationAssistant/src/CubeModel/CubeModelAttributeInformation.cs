/*
 * Immutable record of one cube attribute's identity, caption, display type, ordering, name column,
 * key columns and whether it is the key attribute.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ObmeDor.Core.Analytics;

namespace ObmeDor.MigrationAssistant.CubeModel;

[DebuggerDisplay("{Name}")]
public record CubeModelAttributeInformation(
    string Id,
    string Name,
    string Caption,
    AttributeDisplayType AttributeDisplayType,
    OrderBy OrderBy,
    string NameColumn,
    IReadOnlyList<string> KeyColumns,
    bool IsKeyAttribute
    );
