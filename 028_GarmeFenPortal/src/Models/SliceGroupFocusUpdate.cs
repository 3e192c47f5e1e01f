using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Sent to the browser to report which slice group has focus; an empty GUID here means the group
/// was deleted, so the client cannot look it up by ID.
/// </summary>
[UsedInTypeScript]
public record SliceGroupFocusUpdate
{
    /// <summary>
    /// The <see cref="SliceGroup"/>'s ID when initialized. If the slice group has been deleted,
    /// then this will be an empty GUID.
    /// </summary>
    public Guid SlicerResourceId { get; set; }

    /// <summary>
    /// The <see cref="SliceGroup"/>'s set of dimensions.
    /// </summary>
    public IEnumerable<string> Dimensionality { get; set; }

    /// <summary>
    /// If this is focused in the UI.
    /// </summary>
    public bool IsFocused { get; set; }
}
