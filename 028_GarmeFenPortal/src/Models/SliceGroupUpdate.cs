using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Models;

/// <summary>
/// A model for slice group updates to be sent to the UI.
/// </summary>
[UsedInTypeScript]
public record SliceGroupUpdate
{
    /// <summary>
    /// <inheritdoc cref="IHasId{TId}.Id"/>
    /// </summary>
    public Guid SlicerResourceId { get; set; }

    /// <summary>
    /// All the dimensions found in this <see cref="SliceGroup"/>.
    /// </summary>
    public IEnumerable<string> Dimensionality { get; set; }

    /// <inheritdoc cref="SliceGroup.Label"/>
    [CanBeNull]
    public string Label { get; set; }

    /// <inheritdoc cref="SliceGroup.Description"/>
    [CanBeNull]
    public string Description { get; set; }
}
