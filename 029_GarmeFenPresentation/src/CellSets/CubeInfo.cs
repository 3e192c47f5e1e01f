/*
 * Carries a cube's last-update time, which may be null.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.CellSets;

[UsedInTypeScriptAttribute]
public record CubeInfo(DateTime? LastUpdated);
