namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using System;
    using GarmeFen.Resources.Themes;
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;
    using Pelvazo.Web.Core;

    /// <summary>
    /// A ribbon button that opens the colour picker. ColorValue is the colour shown (a theme
    /// expression with its evaluated value); the image URL carries VariableColorParameter, whose
    /// placeholder the client replaces with the chosen colour.
    /// </summary>
    [Serializable]
    public class ColorButton : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        /// <summary>
        /// The image generator's colour parameter with the placeholder the client replaces.
        /// </summary>
        public static readonly UrlParameter VariableColorParameter = new UrlParameter(ButtonColorParam, "@@Color");

        [ForXmlSerializationOnly]
        public ColorButton()
        {
        }

        /// <summary>
        /// The colour is the theme component's current value.
        /// </summary>
        public ColorButton(EventHandlerLocation handledOn, IThemeManager themeManager, Enum themeComponent)
            : this(handledOn, themeManager, themeManager.GetComponent(themeComponent))
        {
        }

        /// <summary>
        /// No colour is set here: the client shows the current one (the waterfall colour buttons).
        /// </summary>
        public ColorButton(EventHandlerLocation handledOn, IThemeManager themeManager)
            : this(handledOn, themeManager, (ComponentValueInfo)null)
        {
        }

        /// <summary>
        /// The colour is the given expression (a colour or a theme reference).
        /// </summary>
        public ColorButton(EventHandlerLocation handledOn, IThemeManager themeManager, string colorExpression)
            : this(handledOn, themeManager, themeManager.CreateComponent(colorExpression))
        {
        }

        /// <summary>
        /// The colour is the theme component's value; the picker's Default button gives the
        /// default component's value.
        /// </summary>
        public ColorButton(EventHandlerLocation handledOn, IThemeManager themeManager, Enum themeComponent, Enum defaultComponent)
            : this(handledOn, themeManager, themeComponent)
        {
            this.DefaultColor = themeManager.GetComponent(defaultComponent);
        }

        private ColorButton(EventHandlerLocation handledOn, IThemeManager themeManager, ComponentValueInfo color)
            : base(handledOn)
        {
            this.ColorValue = color;
            this.Value = color?.Expression;
            this.SwatchColors = themeManager.SwatchColors;
        }

        public ComponentValueInfo ColorValue { get; set; }

        public ComponentValueInfo DefaultColor { get; set; }

        public System.Collections.Generic.IEnumerable<ComponentValueInfo> SwatchColors { get; set; }

        /// <summary>
        /// The theme component the colour is stored under, as its enum name.
        /// </summary>
        public string ThemeComponentName { get; set; }

        public override void Update(PelvazoOptionItemBase item)
        {
            ColorButton colorButton = (ColorButton)item;

            base.Update(colorButton);

            this.ColorValue = colorButton.ColorValue;
        }
    }
}
