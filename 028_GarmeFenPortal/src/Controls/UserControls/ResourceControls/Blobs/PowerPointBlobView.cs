/*
 * Registers one shared view for PowerPoint blob resources. It differs from BlobView only in
 * returning the PowerPoint blob image and icon, whatever properties are passed.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs;

[SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
public class PowerPointBlobView : BlobView<PowerPointBlob>
{
	public override ContentPath IconPath(ResourceProperties resourceProperties)
	{
		return PortalContent.Images_Sprited_powerpoint_blob_svg;
	}

	public override IconName IconName(ResourceProperties resourceProperties)
	{
		return Pelvazo.Web.Core.IconNames.PowerpointBlob;
	}
}
