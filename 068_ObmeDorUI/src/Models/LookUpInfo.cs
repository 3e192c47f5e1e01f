/*
 * Holds an id, a Guid path and a column name, all required at initialization.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class LookupInfo
{
    public required string Id { get; set; }
    public required IEnumerable<Guid> Path { get; set; }
    public required string ColumnName { get; set; }
}
