/*
 * Defines a news control's image set, with two named images exposed as designer-persisted
 * properties. Each property looks up its image by the same constant name that
 * PopulateImageInfoList registers.
 */
using System.ComponentModel;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxNewsControl {
    #region NewsControlImages
    public class NewsControlImages : ImagesBase {
        /// <summary>
        /// Each constant serves as both the key passed to GetImage and the name registered in
        /// PopulateImageInfoList, so one value keeps the two in step.
        /// </summary>
        public const string BackToTopImageName = "ncBackToTop";
        public const string ItemImageName = "ncItem";

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        Description("For internal use only."),
        NotifyParentProperty(true)
        ]
        public ImageProperties BackToTop { get { return GetImage(BackToTopImageName); } }
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        Description("For internal use only."),
        NotifyParentProperty(true)
        ]
        public ImageProperties Item { get { return GetImage(ItemImageName); } }

        public NewsControlImages(ASPxNewsControl newsControl)
            : base(newsControl) {
        }

        protected override void PopulateImageInfoList(System.Collections.Generic.List<DevExpress.Web.ASPxClasses.Internal.ImageInfo> list) {
            // The base entries are added first, so the two entries below are appended after the
            // inherited ones rather than replacing them.
            base.PopulateImageInfoList(list);
            // Both images are registered with the HasNoResourceImage flag.
            list.Add(new DevExpress.Web.ASPxClasses.Internal.ImageInfo(BackToTopImageName, DevExpress.Web.ASPxClasses.Internal.ImageFlags.HasNoResourceImage));
            list.Add(new DevExpress.Web.ASPxClasses.Internal.ImageInfo(ItemImageName, DevExpress.Web.ASPxClasses.Internal.ImageFlags.HasNoResourceImage));
        }
    }
    #endregion
}
