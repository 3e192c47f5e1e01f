namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A drop-down of the dash patterns a chart series line can take.
    /// </summary>
    [Serializable]
    public class LineStyleSelector : DropDown
    {
        [ForXmlSerializationOnly]
        public LineStyleSelector()
        {
        }

        public LineStyleSelector(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }
    }
}
