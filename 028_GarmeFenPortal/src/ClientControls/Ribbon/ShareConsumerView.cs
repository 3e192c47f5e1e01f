namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// The Share drop-down's item that offers the resource's consumer view (viewer) link to copy
    /// or embed; the client builds the link text from ViewerUrl.
    /// </summary>
    [Serializable]
    public class ShareConsumerView : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public ShareConsumerView()
        {
        }

        public ShareConsumerView(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public string ViewerUrl { get; set; }
    }
}
