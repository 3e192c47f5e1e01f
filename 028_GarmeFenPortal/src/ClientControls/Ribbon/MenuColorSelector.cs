namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using GarmeFen.Resources.Themes;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// The colour picker shown inside a drop-down menu (the border colour menus) rather than as a
    /// ribbon button of its own; same colour state as ColorButton.
    /// </summary>
    [Serializable]
    public class MenuColorSelector : ColorButton
    {
        [ForXmlSerializationOnly]
        public MenuColorSelector()
        {
        }

        public MenuColorSelector(EventHandlerLocation handledOn, IThemeManager themeManager, Enum themeComponent)
            : base(handledOn, themeManager, themeComponent)
        {
        }

        public MenuColorSelector(EventHandlerLocation handledOn, IThemeManager themeManager, string colorExpression)
            : base(handledOn, themeManager, colorExpression)
        {
        }
    }
}
