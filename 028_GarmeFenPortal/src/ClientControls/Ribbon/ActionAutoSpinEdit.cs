namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A spin edit whose command runs as soon as its number changes (the chart's multiples counts
    /// and axis range). DefaultValue is the number shown while the setting is unset (for the axis
    /// range, the far end of the float range).
    /// </summary>
    [Serializable]
    public class ActionAutoSpinEdit : SpinEdit
    {
        [ForXmlSerializationOnly]
        public ActionAutoSpinEdit()
        {
        }

        public ActionAutoSpinEdit(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        public float DefaultValue { get; set; }
    }
}
