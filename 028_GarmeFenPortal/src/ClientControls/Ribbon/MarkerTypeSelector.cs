namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A drop-down of the marker shapes a chart's points can take (MarkerType).
    /// </summary>
    [Serializable]
    public class MarkerTypeSelector : DropDown
    {
        [ForXmlSerializationOnly]
        public MarkerTypeSelector()
        {
        }

        public MarkerTypeSelector(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }
    }
}
