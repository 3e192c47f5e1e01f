/*
 * Maps a DimensionTreeImage to the ContentPath of its image.
 */
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees;

public interface IDimensionTreeImagePathProvider
{
	ContentPath ImagePath(DimensionTreeImage dimensionTreeImage);
}
