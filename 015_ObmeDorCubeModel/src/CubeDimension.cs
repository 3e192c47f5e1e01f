/*
 * Describes a dimension as used in a cube: an underlying dimension plus cube-level id, name,
 * caption, modules, description and visibility, available through an interface.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.CubeModel
{
    /// <summary>
    /// Record equality compares Modules with the list's own Equals, so separate lists with the same
    /// contents can make two instances unequal.
    /// </summary>
    public record CubeDimension(IDimension Dimension, CubeDimensionId Id, CubeDimensionName Name, ICLocalizedString Caption, IReadOnlyList<ModuleName> Modules, ICLocalizedString Description, bool Visible) : ICubeDimension
    {
    }
    public interface ICubeDimension
    {
        CubeDimensionId Id { get; }

        CubeDimensionName Name { get; }

        ICLocalizedString Caption { get; }
        IReadOnlyList<ModuleName> Modules { get; }

        ICLocalizedString Description { get; }

        IDimension Dimension { get; }

        bool Visible { get; }
    }
}
