namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// An option item that is a plain link: the client opens Value as a URL (in a new tab when
    /// OpenInNewTab is set) instead of raising an event (ResourceOptionProvider's consumer-view
    /// link).
    /// </summary>
    [Serializable]
    public class LinkItem : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        public LinkItem()
            : base(EventHandlerLocation.Client)
        {
        }

        public bool OpenInNewTab { get; set; }
    }
}
