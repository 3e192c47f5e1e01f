/*
 * Registers one shared view for Excel blob resources. It differs from BlobView only in returning
 * the Excel blob image and icon, whatever properties are passed.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs;

[SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
public class ExcelBlobView : BlobView<ExcelBlob>
{
	public override ContentPath IconPath(ResourceProperties resourceProperties)
	{
		return PortalContent.Images_Sprited_excel_blob_svg;
	}

	public override IconName IconName(ResourceProperties resourceProperties)
	{
		return Pelvazo.Web.Core.IconNames.ExcelBlob;
	}
}
