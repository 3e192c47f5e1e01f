using System;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
/// Connection information for a cube.  You must include a <see cref="Caption"/> and a <see cref="Database"/>.
/// If a <see cref="ModelServerId"/> is not included, the default endpoint will be used.
/// </summary>
[UsedInTypeScript]
public record CellSetConnection(string Caption, Guid ModelServerId, string Database);
