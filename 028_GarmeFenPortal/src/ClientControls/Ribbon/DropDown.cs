namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A ribbon button opening a menu of its Items. SingleSelect shows the checked item as the
    /// choice; KeepOpenOnItemSelected leaves the menu open after a pick.
    /// </summary>
    [Serializable]
    public class DropDown : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public DropDown()
        {
        }

        public DropDown(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        /// <summary>
        /// Width in characters; 0 leaves the ribbon's default.
        /// </summary>
        public int Width { get; set; }

        public bool SingleSelect { get; set; }

        public bool KeepOpenOnItemSelected { get; set; }

        public bool AutoUpdateText { get; set; }

        /// <summary>
        /// Text shown while none of the items matches the current value.
        /// </summary>
        public string NullText { get; set; }
    }
}
