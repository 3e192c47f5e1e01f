using Pelvazo.Attributes;
using Newtonsoft.Json;
using GarmeFen.Resources;

namespace GarmeFen.Presentation.CellSets
{
    /// <summary>
    ///     Wire shape of a single slice entry. Recursive: each slice
    ///     refers to a member by index, carries an optional selection
    ///     toggle and may hold nested sub-slices.
    /// </summary>
    [UsedInTypeScript]
    public record CellSetSlice(
        [property: JsonProperty("M")] int MemberIndex,
        [property: JsonProperty("T")] bool? SelectionToggled,
        [property: JsonProperty("S")] CellSetSlice[]? SubSlices = null) { }

    /// <summary>
    ///     Result of expanding a slicer: the hierarchy list plus the
    ///     members to show, or an error.
    /// </summary>
    [UsedInTypeScript]
    public record SlicerExpandResult(
        System.Guid ResourceId,
        CellSetHierarchy[] Hierarchies,
        CellSetMemberInfo[] Members,
        string? Error = null)
    {
        /// <summary>
        ///     Build an error result. Empty hierarchy and member arrays keep
        ///     the wire shape consistent so the client doesn't need a
        ///     null-check branch before reading <c>Members.length</c>.
        /// </summary>
        public static SlicerExpandResult ErrorResult(System.Guid resourceId, string error) =>
            new(resourceId, System.Array.Empty<CellSetHierarchy>(), System.Array.Empty<CellSetMemberInfo>(), error);
    }
}
