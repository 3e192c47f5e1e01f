/*
 * Record giving a slice group's new type together with its label and description, marked for
 * TypeScript use.
 */
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record SliceGroupChangeResponse
    {
        public SliceGroupTypes NewSliceGroupType { get; set; }
        public string Label { get; set; } = default!;
        public string Description { get; set; } = default!;
    }
}
