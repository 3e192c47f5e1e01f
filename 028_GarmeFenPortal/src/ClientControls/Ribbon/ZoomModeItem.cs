namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using GarmeFen.Resources.Dashboards;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// The dashboard toolbar's zoom mode button (new UI); it shows the dashboard's zoom mode and
    /// sends the one picked to its command.
    /// </summary>
    [Serializable]
    public class ZoomModeItem : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public ZoomModeItem()
        {
        }

        public ZoomModeItem(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public DashboardZoomMode DashboardZoomMode { get; set; }
    }
}
