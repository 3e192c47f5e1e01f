namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// A drop-down whose items show as tiles (pictures with a caption) rather than as a list: the
    /// theme picker when any theme has a preview image (ResourceOptionProvider).
    /// </summary>
    [Serializable]
    public class TileMenu : DropDown
    {
        [ForXmlSerializationOnly]
        public TileMenu()
        {
        }

        public TileMenu(EventHandlerLocation handledOn)
            : base(handledOn)
        {
        }

        /// <summary>
        /// How many tiles the menu lays out on a row; 0 leaves the ribbon's default.
        /// </summary>
        public int ItemsPerRow { get; set; }
    }
}
