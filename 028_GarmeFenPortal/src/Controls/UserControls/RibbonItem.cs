/*
 * Extends the option item with ribbon layout data (row, panel row and flex, menu group,
 * alignment), a close-menu flag, a keyboard accelerator gated by a portal switch, and a list of
 * keyboard shortcuts. Its constants name the query parameters and sizes used when building button
 * image URLs.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using Pelvazo.Collections;
using GarmeFen.Portal.Controls.UserControls.ColorPicker;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using Pelvazo.Query.Connections;
using Pelvazo.Utilities;
using Pelvazo.Primitives;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;


namespace GarmeFen.Portal.Controls.UserControls
{
    [Serializable]
    public class RibbonItem: PelvazoOptionItem
    {
        /// <summary>
        /// Parameterless, for XML serialization only; unlike the other constructor, it leaves
        /// Enabled, Text and Size at the base defaults.
        /// </summary>
        [ForXmlSerializationOnly]
        public RibbonItem()
            : base()
        {
        }

        /// <summary>
        /// Items created for a handler location start enabled, with no text and at the big size.
        /// </summary>
        public RibbonItem (EventHandlerLocation handledOn)
            : base(handledOn)
        {
            this.Enabled = true;
            this.Text = null;
            this.Size = OptionItemSize.Big;
        }

        private string _accelerator;
        private readonly List<string> _shortcuts = new List<string>();
        /// <summary>
        /// ButtonSizeParam and ButtonColorParam are query parameter names; ColorButton appends the
        /// color parameter to its preview image URLs.
        /// </summary>
        internal const string ButtonLargeSize = "32";
        internal const string ButtonSmallSize = "16";
        internal const string ButtonSizeParam = "Size";
        internal const string ButtonColorParam = "Color";

        /// <summary>
        /// Gets the row info for the ribbon item.
        /// </summary>
        public RibbonItemRow Row { get; set; }
        public string PanelRow { get; set; }
        public string PanelRowGroup { get; set; }
        public int? PanelRowFlex { get; set; }

        /// <summary>
        /// Gets or sets the name of the group to which this belongs.
        /// </summary>
        public string MenuGroup { get; set; }

        public bool RightAlign { get; set; }
        
        public bool CloseMenuOnAction { get; set; }

        /// <summary>
        /// Sets the button Accelerator which allows keyboard activation.
        /// </summary>
        /// <see href="https://www.w3.org/TR/html-aria/#state_prop_def_accelerator">Button Accelerator</see>
        public string Accelerator 
        { 
            // The stored value is kept even while the switch is off; reads simply return null
            // until it is enabled.
            get => PortalSwitch.KeyboardAccelerators.Enabled ? _accelerator : null;
            set => _accelerator = value;
        }

        public List<string> Shortcuts
        {
            get => _shortcuts;
            // The list field is readonly, so the setter passes the value to Init on the existing
            // list instead of replacing the reference.
            set => _shortcuts.Init(value);
        }
    }
}
