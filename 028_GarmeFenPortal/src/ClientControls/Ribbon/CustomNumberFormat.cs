namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// The ribbon's editor of a custom number format string (section-based formatting); Value is
    /// the format string.
    /// </summary>
    [Serializable]
    public class CustomNumberFormat : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public CustomNumberFormat()
        {
        }

        public CustomNumberFormat(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }
    }
}
