namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using System.Collections.Generic;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A drop-down of the sizes a chart series can take (ChartAppearanceSettings.AvailableSizes).
    /// </summary>
    [Serializable]
    public class SizeSelector : DropDown
    {
        [ForXmlSerializationOnly]
        public SizeSelector()
        {
        }

        public SizeSelector(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public List<int> AvailableSizes { get; set; }
    }
}
