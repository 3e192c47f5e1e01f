/*
 * Holds the fixed legend placements that resource controls offer and the image shown for each. The
 * array and the dictionary keys list the same thirteen placements in the same order.
 */
using System.Collections.Generic;
using GarmeFen.Resources;
using Pelvazo.Web.Core;

using GarmeFen.Portal;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	internal static class ResourceControlHelper
	{
		private static Dictionary<LegendPlacement, ContentPath> _legendPlacementImage;

		internal static Dictionary<LegendPlacement, ContentPath> LegendPlacementImage
		{
			get
			{
				// Built on first read and reused by later reads. LeftCenter and RightCenter map to
				// the images whose names say Middle.
				if (_legendPlacementImage == null)
				{
					_legendPlacementImage = new Dictionary<LegendPlacement, ContentPath>
					{
						[LegendPlacement.TopLeft] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendTopLeft_svg,
						[LegendPlacement.TopCenter] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendTopCenter_svg,
						[LegendPlacement.TopRight] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendTopRight_svg,
						[LegendPlacement.LeftTop] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendLeftTop_svg,
						[LegendPlacement.LeftCenter] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendLeftMiddle_svg,
						[LegendPlacement.LeftBottom] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendLeftBottom_svg,
						[LegendPlacement.BottomLeft] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendBottomLeft_svg,
						[LegendPlacement.BottomCenter] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendBottomCenter_svg,
						[LegendPlacement.BottomRight] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendBottomRight_svg,
						[LegendPlacement.RightTop] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendRightTop_svg,
						[LegendPlacement.RightCenter] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendRightMiddle_svg,
						[LegendPlacement.RightBottom] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendRightBottom_svg,
						[LegendPlacement.None] = PortalContent.Controls_UserControls_ResourceControls_Images_LegendNone_svg
					};
				}
				return _legendPlacementImage;
			}
		}

		/// <summary>
		/// Ends with None, like the dictionary.
		/// </summary>
		internal static readonly LegendPlacement[] SupportedLegendPlacements = new LegendPlacement[13]
		{
			LegendPlacement.TopLeft,
			LegendPlacement.TopCenter,
			LegendPlacement.TopRight,
			LegendPlacement.LeftTop,
			LegendPlacement.LeftCenter,
			LegendPlacement.LeftBottom,
			LegendPlacement.BottomLeft,
			LegendPlacement.BottomCenter,
			LegendPlacement.BottomRight,
			LegendPlacement.RightTop,
			LegendPlacement.RightCenter,
			LegendPlacement.RightBottom,
			LegendPlacement.None
		};
	}
}
