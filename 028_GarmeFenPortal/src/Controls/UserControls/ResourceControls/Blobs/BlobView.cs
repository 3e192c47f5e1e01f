/*
 * Base classes for blob resource views: the generic one reports its blob type argument as the
 * resource type and always turns the consumer view on.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs
{
    public abstract class BlobView : EmptyResourceView { }
    public abstract class BlobView<T> : BlobView where T : Blob
    {
        public override Type ResourceType { get { return typeof(T); } }
        public override bool ConsumerViewSupported { get { return true; } }
    }
}
