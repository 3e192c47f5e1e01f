/*
 * Binds the inherited image view to SvgBlob resources and offers no resource selection items.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs
{
    public class SvgBlobView : ImageView
    {
        public override Type ResourceType {
            get { return typeof(SvgBlob); }
        }

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems {
            // Enumerating this always gives zero items.
            get { yield break; }
        }
    }
}
