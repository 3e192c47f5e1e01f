namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon slider whose command runs as its number changes (a dashboard cell's background
    /// transparency). NumericValue is kept between Minimum and Maximum by the client; DisplayValue
    /// shows the number beside the slider.
    /// </summary>
    [Serializable]
    public class ActionSlider : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public ActionSlider()
        {
        }

        public ActionSlider(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public float Minimum { get; set; }

        public float Maximum { get; set; }

        public float NumericValue { get; set; }

        public bool DisplayValue { get; set; }
    }
}
