namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon number box with up/down buttons (page size, decimals, font size, margins...). The
    /// number shown and sent back is NumericValue, kept between Minimum and Maximum by the client.
    /// </summary>
    [Serializable]
    public class SpinEdit : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public SpinEdit()
        {
        }

        public SpinEdit(EventHandlerLocation handledOn)
            : base(handledOn)
        {
            this.Increment = 1;
        }

        public float Minimum { get; set; }

        public float Maximum { get; set; }

        public float Increment { get; set; }

        public bool IntegerOnly { get; set; }

        public float NumericValue { get; set; }

        /// <summary>
        /// NumericValue as a whole number (rounded half to even, as Convert.ToInt32 does).
        /// </summary>
        public int IntValue => Convert.ToInt32(NumericValue);

        public bool ShowMinimumAsBlank { get; set; }

        public string ZeroValueCaption { get; set; }

        /// <summary>
        /// Sends each change at once, without waiting for the box to lose focus.
        /// </summary>
        public bool InstantApply { get; set; }

        /// <summary>
        /// CSS width of the box, e.g. "5em"; empty leaves the ribbon's default.
        /// </summary>
        public string Width { get; set; }

        public override void Update(PelvazoOptionItemBase item)
        {
            SpinEdit spinEdit = (SpinEdit)item;

            base.Update(spinEdit);

            this.NumericValue = spinEdit.NumericValue;
        }
    }
}
