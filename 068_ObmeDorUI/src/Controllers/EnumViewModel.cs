/*
 * Records holding an enum's name, pipeline id, kind and its member rows.
 */
namespace ObmeDor.UI.Controllers;

using System;
using System.Collections.Generic;

using Pelvazo.Attributes;

[UsedInTypeScript]
public record EnumViewModel(string Name, Guid PipelineId, EnumKind EnumKind, IReadOnlyList<EnumMemberViewModel> Rows);

/// <summary>
/// One row: a member value paired with its caption, both strings.
/// </summary>
[UsedInTypeScript]
public record EnumMemberViewModel(string Value, string Caption);
