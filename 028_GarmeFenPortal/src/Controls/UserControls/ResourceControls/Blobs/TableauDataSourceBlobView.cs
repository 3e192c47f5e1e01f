/*
 * Binds the generic blob view to TableauDataSourceBlob resources, giving every one the same
 * bundled icon image whatever its resource properties are.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs
{
    public class TableauDataSourceBlobView : BlobView
    {
        public override Type ResourceType {
            get { return typeof(TableauDataSourceBlob); }
        }

        public override ContentPath IconPath(ResourceProperties resourceProperties) {
            return PortalContent.Images_TableauDataSource_png;
        }

        public override IconName IconName(ResourceProperties resourceProperties) {
            // Returns null for every resource, so only the image path above supplies an icon.
            return null;
        }
    }
}
