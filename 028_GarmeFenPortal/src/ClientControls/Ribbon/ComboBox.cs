namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon text box with a list (Items) to pick from; Value is the text shown. ReadOnly
    /// allows picking only.
    /// </summary>
    [Serializable]
    public class ComboBox : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public ComboBox()
        {
        }

        public ComboBox(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        /// <summary>
        /// Width in characters; 0 leaves the ribbon's default.
        /// </summary>
        public int Width { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// The value is sent as soon as it is picked, without the typing delay.
        /// </summary>
        public bool SuppressTimeout { get; set; }
    }
}
