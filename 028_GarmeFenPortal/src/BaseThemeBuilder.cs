/*
 * Builds the default portal theme as a table of keyed string values. Each call to BuildBaseTheme
 * creates a new Theme, fills it with literal CSS-style values, image URLs and ComponentReference
 * values built from other keys, and returns it. Three branding colours are read from
 * StaticBrandingParameters once, when the class is first used, and many later entries lead back to
 * them through chains of references. Most other entries hang off a small BaseComponent palette, so
 * changing one base literal can move many derived entries. Only the HTML editor toolbar entries
 * read values back from the theme being built, so they depend on the statements before them.
 */
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Portal.Helpers;
using GarmeFen.Core;
using GarmeFen.Portal.Controls.UserControls.RichTextEditor;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
  /// <summary>
  /// The class holds no state apart from the three static branding defaults and keeps no cache. A
  /// caller that needs the base theme more than once either keeps the returned object or pays for a
  /// full rebuild on each call.
  /// </summary>
  public static class BaseThemeBuilder {

    /// <summary>
    /// Reads StaticBrandingParameters.Instance on every access. Within this class it is used only
    /// by the three static initializers below, so it is read three times, during type
    /// initialization.
    /// </summary>
    private static IBrandingParameters BrandingParameters {
      get {
        return StaticBrandingParameters.Instance;
      }
    }

    /// <summary>
    /// A static auto-property initializer runs once, during type initialization, so this value is
    /// fixed at whatever the branding instance held then. Later changes to that instance do not
    /// reach themes built afterwards. If Instance is null or its getter throws, the exception
    /// surfaces as a TypeInitializationException on first use of this class, and the class stays
    /// unusable from then on.
    /// </summary>
    public static string DefaultDarkBrandColor { get;} = BrandingParameters.DefaultDarkBrandColor;
    /// <summary>
    /// Captured the same way. This is the root of a wide chain: InputFieldBorder and
    /// InputFieldTextActive are built from it. Through them it reaches buttons, menu hover, tree
    /// hover and selection, step selectors, grid active borders, gauge needles and the pivot border
    /// images.
    /// </summary>
    public static string DefaultLightHighlightColor { get;} = BrandingParameters.DefaultLightHighlightColor;
    /// <summary>
    /// Captured the same way. InputFieldBackgroundActive is built from this key, and
    /// UI.TextActive.FontColor is built from InputFieldBackgroundActive in turn.
    /// </summary>
    public static string DefaultDarkHighlightColor { get;} = BrandingParameters.DefaultDarkHighlightColor;

    /// <summary>
    /// Returns a new Theme on every call, so a caller may change its result without affecting other
    /// callers. ComponentReference is only ever given keys and adjustment arguments, never this
    /// theme. References are therefore built without looking at the values stored here, and most
    /// assignments do not depend on the ones before them.
    /// </summary>
    public static ITheme BuildBaseTheme() {
      var theme000elem = new Theme();

      // These three keys hold the values captured at type initialization, not a fresh read of
      // StaticBrandingParameters. A branding change made after the class was first used is not
      // seen here.
      theme000elem[ThemeComponents.Branding.DarkBrandColor] = DefaultDarkBrandColor;
      theme000elem[ThemeComponents.Branding.LightHighlightColor] = DefaultLightHighlightColor;
      theme000elem[ThemeComponents.Branding.DarkHighlightColor] = DefaultDarkHighlightColor;

      // A literal. Grids.Header.BackgroundColor is built from it, and through that key it also
      // becomes the base of the scorecard header gradient image.
      theme000elem[ThemeComponents.BaseComponent.InputFieldDisabledBackground] = "#DFE3E8";
      // Built from LightHighlightColor with -10 and AdjustmentType.Default. Many entries are tied
      // to InputFieldBorder rather than to the branding key directly. A change to this adjustment
      // therefore reaches tree selection, step selectors, grid active borders, gauge needles and
      // the pivot border and colour tile images.
      theme000elem[ThemeComponents.BaseComponent.InputFieldBorder]
        = ThemeComponents.Helper.ComponentReference(
            ThemeComponents.Branding.LightHighlightColor,
            -10,
            AdjustmentType.Default);
      // ActiveText is assigned only further down, and this still works. ComponentReference
      // receives the key ActiveText, not a value read from the theme, so nothing here depends on
      // ActiveText already being set.
      theme000elem[ThemeComponents.BaseComponent.InputFieldText] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.BaseComponent.InputFieldTextActive]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Branding.LightHighlightColor);
      theme000elem[ThemeComponents.BaseComponent.InputFieldBackgroundActive]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Branding.DarkHighlightColor);
      // The block of BaseComponent literals below is the palette most later entries are tied to.
      // ActiveText, for example, feeds normal text in UI, Content and CommonComponents, grid
      // headers, menu items, gauge titles and numeric indicators. Through Base.ForegroundColor it
      // also feeds the chart and slicer fonts.
      theme000elem[ThemeComponents.BaseComponent.ActiveBackground] = "#FFFFFF";
      theme000elem[ThemeComponents.BaseComponent.TopLevelBackground] = "#FFFFFF";
      // InactiveBorder is the colour for form labels, heading text, all three heading levels and
      // the disabled step selector background.
      theme000elem[ThemeComponents.BaseComponent.InactiveBorder] = "#888888";
      // This value is also copied into the HTML editor toolbar colour and, through it, into the
      // generated toolbar image URLs. The status ribbon font repeats the same literal instead of
      // referencing this key, so changing ActiveText does not change that ribbon.
      theme000elem[ThemeComponents.BaseComponent.ActiveText] = "#3B3B3B";
      theme000elem[ThemeComponents.BaseComponent.ActiveBorder] = "#FFFFFF";
      // InactiveBackground is the most shared base in this method. Grid items, menu items, tabs,
      // report pack items, pivot borders and several hover and selected shades are built from it.
      // Every adjusted reference to it uses AdjustmentType.Darken, with amounts between 5 and 30.
      theme000elem[ThemeComponents.BaseComponent.InactiveBackground] = "#FFFFFF";
      theme000elem[ThemeComponents.BaseComponent.InactiveHighlight] = "#F3F3F3";
      theme000elem[ThemeComponents.BaseComponent.InactiveText] = "#666666";
      // NormalFontFace and CodeFont are both plain Verdana. Grid items, report pack items and
      // pivot tables take NormalFontFace, while captions and dashboard headers take CodeFont, so
      // the two keys can be changed independently.
      theme000elem[ThemeComponents.BaseComponent.NormalFontFace] = "Verdana";
      theme000elem[ThemeComponents.BaseComponent.CodeFont] = "Verdana";
      // The six series colours are used one to one by Chart.Series1 to Series6. NormalSeries1 also
      // feeds the gauge data colour, and NormalSeries6, with 40 and Darken, feeds the step
      // selector title colour.
      theme000elem[ThemeComponents.BaseComponent.NormalSeries1] = "#f79659";
      theme000elem[ThemeComponents.BaseComponent.NormalSeries2] = "#74c3db";
      theme000elem[ThemeComponents.BaseComponent.NormalSeries3] = "#fac04d";
      theme000elem[ThemeComponents.BaseComponent.NormalSeries4] = "#8a98d4";
      theme000elem[ThemeComponents.BaseComponent.NormalSeries5] = "#a6de90";
      theme000elem[ThemeComponents.BaseComponent.NormalSeries6] = "#e9746a";
      // GoodColor and BadColor feed the gauge high and low value colours. GoodColor also feeds the
      // completed import step and, adjusted by -20, its border.
      theme000elem[ThemeComponents.BaseComponent.GoodColor] = "#63c45a";
      theme000elem[ThemeComponents.BaseComponent.BadColor] = "#e65353";
      // Despite its name, ReversedText is used below as the chart background and as one end of the
      // pivot border gradient images, not only for text.
      theme000elem[ThemeComponents.BaseComponent.ReversedText] = "#FFFFFF";
      theme000elem[ThemeComponents.BaseComponent.Black] = "#000000";
      // The TextDecoration keys hold standard CSS text-decoration keywords. The other entries in
      // this method that set a decoration write those keywords as literals rather than referencing
      // these keys.
      theme000elem[ThemeComponents.TextDecoration.None] = "none";
      theme000elem[ThemeComponents.TextDecoration.Underline] = "underline";
      theme000elem[ThemeComponents.TextDecoration.OverLine] = "overline";
      theme000elem[ThemeComponents.TextDecoration.LineThrough] = "line-through";
      // UI.NormalText is the base for most UI text. Link hover colour, form labels, input text
      // colour and face, button text and every tree item font setting are tied to its keys, so its
      // font stack and 8.5pt size spread to those controls.
      theme000elem[ThemeComponents.UI.NormalText.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.UI.NormalText.FontSize] = "8.5pt";
      theme000elem[ThemeComponents.UI.NormalText.FontStyle] = "normal";
      theme000elem[ThemeComponents.UI.NormalText.FontWeight] = "normal";
      // The quotes around multi-word family names are part of the CSS value. The stored string is
      // the complete font-family list, with generic sans-serif as the last fallback.
      theme000elem[ThemeComponents.UI.NormalText.FontFace]
        = "\"Open Sans\", \"Segoe UI\", Helvetica, Tahoma, sans-serif";
      // Titles and subtitles both use weight "300" and sizes in pt. The title colour is a literal,
      // while the subtitle colour follows ActiveText.
      theme000elem[ThemeComponents.UI.Title.FontColor] = "#5c5c5c";
      theme000elem[ThemeComponents.UI.Title.FontSize] = "13pt";
      theme000elem[ThemeComponents.UI.Title.FontWeight] = "300";
      theme000elem[ThemeComponents.UI.Subtitle.FontColor] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.UI.Subtitle.FontSize] = "12pt";
      theme000elem[ThemeComponents.UI.Subtitle.FontWeight] = "300";
      // The link style is split into a normal state and a hover state: links start undecorated and
      // gain an underline on hover. The hover colour follows UI normal text instead of a fixed
      // colour.
      theme000elem[ThemeComponents.UI.Link.FontColor] = "#2a6496";
      theme000elem[ThemeComponents.UI.Link.FontDecoration] = "none";
      theme000elem[ThemeComponents.UI.Link.HoverColor] = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontColor);
      theme000elem[ThemeComponents.UI.Link.HoverDecoration] = "underline";
      // Every FlatTab value is a literal, so neither the branding colours nor the base palette
      // reach flat tabs.
      theme000elem[ThemeComponents.UI.FlatTab.FontColor] = "#777777";
      theme000elem[ThemeComponents.UI.FlatTab.ActiveFontColor] = "#008ad0";
      theme000elem[ThemeComponents.UI.FlatTab.FontWeight] = "300";
      theme000elem[ThemeComponents.UI.FlatTab.FontSize] = "11pt";
      theme000elem[ThemeComponents.UI.FlatTab.SelectedBackground] = "#f0f0f0";
      // A chain of three keys: TextActive.FontColor is tied to InputFieldBackgroundActive, which
      // is tied to Branding.DarkHighlightColor, which holds DefaultDarkHighlightColor. A branding
      // change captured at type initialization therefore reaches this text colour.
      theme000elem[ThemeComponents.UI.TextActive.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBackgroundActive);
      theme000elem[ThemeComponents.UI.FormLabel.FontColor] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);
      theme000elem[ThemeComponents.UI.FormLabel.FontSize] = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontSize);
      theme000elem[ThemeComponents.UI.FormLabel.FontWeight] = "normal";
      theme000elem[ThemeComponents.UI.FormLabel.FontFace] = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontFace);
      theme000elem[ThemeComponents.UI.InputText.FontColor] = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontColor);
      // Input text has its own 10pt size rather than the 8.5pt UI normal size. CodeInput.FontSize
      // is tied to this key, so changing it resizes both.
      theme000elem[ThemeComponents.UI.InputText.FontSize] = "10pt";
      theme000elem[ThemeComponents.UI.InputText.SuperScriptFontSize] = "8.5pt";
      theme000elem[ThemeComponents.UI.InputText.FontFace] = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontFace);
      theme000elem[ThemeComponents.UI.CodeInput.FontSize]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.InputText.FontSize);
      // A literal monospace stack, kept separate from the NormalText face chain, so UI font
      // changes do not affect code input.
      theme000elem[ThemeComponents.UI.CodeInput.FontFace] = "Consolas, monospace";
      // The Content section repeats Verdana and a 10px size as literals instead of tying them to
      // BaseComponent.NormalFontFace. Changing NormalFontFace therefore leaves content text
      // unchanged.
      theme000elem[ThemeComponents.Content.NormalText.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.Content.NormalText.FontFace] = "Verdana";
      theme000elem[ThemeComponents.Content.NormalText.FontSize] = "10px";

      // CommonComponents.Base is the shared base for charts, dashboards and slicers. Its
      // BackgroundColor is InactiveBackground with 20, Darken and AdjustmentDirection.Increase,
      // and the dashboard cell hover border is tied to it.
      theme000elem[ThemeComponents.CommonComponents.Base.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(
          ThemeComponents.BaseComponent.InactiveBackground, 20, AdjustmentType.Darken, AdjustmentDirection.Increase);
      // BorderColor follows ActiveBorder, a white literal. The chart plot border and the three
      // axis line colours are darkened from this key by different amounts.
      theme000elem[ThemeComponents.CommonComponents.Base.BorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBorder);
      theme000elem[ThemeComponents.CommonComponents.Base.ForegroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);

      theme000elem[ThemeComponents.CommonComponents.NormalText.FontColor] =
       ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      // CommonComponents text sizes are in px, UI text sizes in pt, and grid item sizes in pt
      // again. Units differ between sections and every value is stored exactly as written.
      theme000elem[ThemeComponents.CommonComponents.NormalText.FontSize] = "10px";
      theme000elem[ThemeComponents.CommonComponents.NormalText.FontWeight] = "normal";
      theme000elem[ThemeComponents.CommonComponents.NormalText.FontStyle] = "normal";
      // DisabledColor is ActiveText with 40 and Darken. The import step text colour is tied to it.
      theme000elem[ThemeComponents.CommonComponents.NormalText.DisabledColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText, 40, AdjustmentType.Darken);

      // Heading text and all three heading levels take InactiveBorder as their colour. Heading2
      // and Heading3 share the 3em size and differ only in weight, bold against normal.
      theme000elem[ThemeComponents.CommonComponents.HeadingText.FontColor] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);
      theme000elem[ThemeComponents.CommonComponents.HeadingText.FontStyle] = "normal";
      theme000elem[ThemeComponents.CommonComponents.HeadingText.FontWeight] = "bold";

      theme000elem[ThemeComponents.CommonComponents.Heading1.FontSize] = "4em";
      theme000elem[ThemeComponents.CommonComponents.Heading1.FontStyle] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Heading1.FontWeight] = "bold";
      theme000elem[ThemeComponents.CommonComponents.Heading1.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);

      theme000elem[ThemeComponents.CommonComponents.Heading2.FontSize] = "3em";
      theme000elem[ThemeComponents.CommonComponents.Heading2.FontStyle] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Heading2.FontWeight] = "bold";
      theme000elem[ThemeComponents.CommonComponents.Heading2.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);

      theme000elem[ThemeComponents.CommonComponents.Heading3.FontSize] = "3em";
      theme000elem[ThemeComponents.CommonComponents.Heading3.FontStyle] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Heading3.FontWeight] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Heading3.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);

      // Captions take CodeFont. Their size is reused as the query placeholder text value, and
      // their colour as the placeholder border.
      theme000elem[ThemeComponents.CommonComponents.Caption.FontFace] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.CodeFont);
      theme000elem[ThemeComponents.CommonComponents.Caption.FontSize] = "11px";
      theme000elem[ThemeComponents.CommonComponents.Caption.FontWeight] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Caption.FontStyle] = "normal";
      // Derived from the white TopLevelBackground literal with 50 and Darken, not from any text
      // colour, so changing ActiveText does not move captions.
      theme000elem[ThemeComponents.CommonComponents.Caption.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.TopLevelBackground, 50, AdjustmentType.Darken);

      // Button text follows UI normal text. The background follows InputFieldTextActive, and
      // through it the light branding highlight. The hover colour is ActiveBorder with 5 and
      // Darken.
      theme000elem[ThemeComponents.CommonComponents.Button.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Button.HoverColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBorder, 5, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Button.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldTextActive);

      // Normal and major grid borders start identical: both are 1px, solid, and InactiveBackground
      // with 15 and Darken. Each pair is set on its own, so changing one leaves the other as it
      // is.
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.BorderWidth] = "1px";
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.MajorBorderWidth] = "1px";
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.BorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.MajorBorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.BorderStyle] = "solid";
      theme000elem[ThemeComponents.CommonComponents.Grids.Base.MajorBorderStyle] = "solid";

      // Grid items set the base that header and group rows reuse. The face and the 7pt size set
      // here are picked up by both of those row kinds.
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.FontFace] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalFontFace);
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.FontSize] = "7pt";
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.FontStyle] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.FontWeight] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontWeight);
      // The literal "none" set here is also the source of the group row border.
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.Border] = "none";
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground);
      // WhiteSpace, ActiveFontColor, ActiveBorder and TextAlign are set for items only. The group
      // rows below copy the other eight item keys but not these four.
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.WhiteSpace] = "normal";
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.ActiveFontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.ActiveBorder] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder);
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.RightPadding] = "3px";
      theme000elem[ThemeComponents.CommonComponents.Grids.Item.TextAlign] = "right";
      // Alternate rows share the item font colour and darken the item background by 5. Tracing it:
      // Grids.Item.BackgroundColor is tied to InactiveBackground, so alternate rows are
      // InactiveBackground with one adjustment of 5 and Darken applied.
      theme000elem[ThemeComponents.CommonComponents.Grids.AltItem.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Grids.AltItem.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.BackgroundColor, 5,
          AdjustmentType.Darken);
      // Header rows take face and size from grid items, colour from ActiveText, style from
      // HeadingText and background from InputFieldDisabledBackground. Only the bold weight is a
      // literal.
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.FontFace] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontFace);
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.FontSize] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontSize);
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.FontWeight] = "bold";
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.FontStyle] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.HeadingText.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.Grids.Header.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldDisabledBackground);

      // Each group row key is tied to the same-named item key, so group rows follow grid items for
      // all eight keys set here.
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.FontFace] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontFace);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.FontSize] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontSize);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.FontStyle] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.FontWeight] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.FontWeight);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.Border] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.Border);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.BackgroundColor);
      theme000elem[ThemeComponents.CommonComponents.Grids.Group.RightPadding] =
      ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Item.RightPadding);

      // Every gauge colour comes from base palette keys. The gradient runs from ActiveBackground
      // to ActiveBackground with 30 and Darken.
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.GradientStartColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.GradientEndColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground, 30, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.TitleFontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.Background] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.TopLevelBackground);
      // Needle and needle border both come from InputFieldBorder, the border with a further 50 and
      // Darken, so both follow the light branding highlight.
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.NeedleColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.NeedleBorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder, 50, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LabelColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveText);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.DataColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries1);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.HighValue] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.GoodColor);
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LowValue] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.BadColor);
      // These gauge sizes are bare numbers without units, unlike the px and pt values elsewhere,
      // and are stored exactly as written.
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.Thickness] = "8";
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendBorderRadius] = "5";
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendBorderWidth] = "1";
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendBorderPadding] = "1";
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendIconHeight] = "2";
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendIconWidth] = "1";
      // Enum ToString yields the member name, so this stores "BottomCenter". The chart legend
      // placement further down is written as a plain string instead.
      theme000elem[ThemeComponents.CommonComponents.Kpis.Gauge.LegendPlacement] = GarmeFen.Resources.LegendPlacement.BottomCenter.ToString();

      // Numeric indicators follow the gauge pattern: ActiveBackground as background, that colour
      // with 30 and Darken as border, and ActiveText as text.
      theme000elem[ThemeComponents.CommonComponents.Kpis.NumericIndicator.Background] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground);
      theme000elem[ThemeComponents.CommonComponents.Kpis.NumericIndicator.Border] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground, 30, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Kpis.NumericIndicator.Text] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);

      // Eight drop-area border images surround the area, with no middle-centre entry. Each URL
      // comes from ContentUrlResolver.Instance while the theme is built, so that instance has to
      // be available whenever BuildBaseTheme runs.
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.TopLeft] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_TopLeft_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.TopCenter] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_TopCenter_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.TopRight] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_TopRight_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.MiddleLeft] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_MiddleLeft_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.MiddleRight] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_MiddleRight_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.BottomLeft] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_BottomLeft_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.BottomCenter] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_BottomCenter_jpg);
      theme000elem[ThemeComponents.CommonComponents.Events.DropAreaBorderImage.BottomRight] =
        ContentUrlResolver.Instance.Create(PortalContent.Pages_Images_DragArea_BottomRight_jpg);

      // The dashboard header font comes from CodeFont and its colour from Base.ForegroundColor
      // with 10, Default and Increase.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.Font] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.CodeFont);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor, 10, AdjustmentType.Default, AdjustmentDirection.Increase);
      // Tied to CommonComponents.NormalText.FontSize, which holds "10px", with 120 and
      // AdjustmentType.Darken. Unlike most adjusted references here, the source value is a size
      // rather than a colour.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.FontSize] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontSize, 120, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.FontWeight] = "bold";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.TextAlignment] = "center";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.TextDecoration] = "none";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Header.LineHeight] = "24px";
      // Cell.Border is the literal "transparent", and HoverBackground below is tied to this key. A
      // cell's hover background is therefore transparent as well, unless Cell.Border changes.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.Border] = "transparent";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.HoverBorder] = 
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.BackgroundColor);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.BorderWidth] = "1px";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.BorderStyle] = "dashed";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.HoverBackground] =
                ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Dashboards.Cell.Border);
      // PlaceholderBorder is ActiveBorder with 20, Darken and Increase, the same adjustment shape
      // used for Base.BackgroundColor.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.PlaceholderBorder] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBorder, 20, AdjustmentType.Darken, AdjustmentDirection.Increase);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.VerticalSpacing] = "10px";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.HorizontalSpacing] = "0px";
      // The dashboard cell action icons are SVG assets resolved to URLs now. ReportLink uses the
      // same asset as the HTML editor report link button.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.AddColumnLeft] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_AddColumnLeft_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.AddColumnRight] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_AddColumnRight_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.AddRowUp] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_AddRowAbove_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.AddRowDown] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_AddRowBelow_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.Palette] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Dashboards_Images_InsertResource_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.ReportLink] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Images_Link_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.TextFilter] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Images_Slicer_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Cell.ReportFilter] = ContentUrlResolver.Instance.Create(PortalContent.Controls_TreeViews_Images_Filter_svg);
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Container.VerticalPadding] = "6px";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Container.HorizontalPadding] = "6px";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Container.BackgroundColor] = "transparent";

      // The splitter colour is the literal "#DDDDDD". The generated splitter images pass "888888"
      // without a leading '#', so the two colours are set separately.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Splitter.Color] = "#DDDDDD";
      // The splitter images are generated from XAML templates, with size and colour passed as URL
      // parameters. The vertical one is 4 wide and 12 high, and the horizontal one uses the same
      // numbers swapped, 12 wide and 4 high.
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Splitter.VertSplitter] =
        ImageGeneratorUrlHelper.GetContentUrl(
          "GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.Images.VerticalSplitter.xaml",
          false,
          new UrlParameter("Width", "4"),
          new UrlParameter("Height", "12"),
          new UrlParameter("Color", "888888"));
      theme000elem[ThemeComponents.CommonComponents.Dashboards.Splitter.HorzSplitter] =
        ImageGeneratorUrlHelper.GetContentUrl(
          "GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.Images.HorizontalSplitter.xaml",
          false,
          new UrlParameter("Height", "4"),
          new UrlParameter("Width", "12"),
          new UrlParameter("Color", "888888"));
      theme000elem[ThemeComponents.CommonComponents.Dashboards.ToolBar.Height] = "5px";
      theme000elem[ThemeComponents.CommonComponents.Dashboards.ToolBar.ImageSize] = "21px";

      // Report pack list items take their text settings from CommonComponents.NormalText and
      // NormalFontFace. Their background is InactiveBackground with 10 and Darken, and the
      // selected item darkens the same base by 30.
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 10, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontColor);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.FontFace] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalFontFace);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.FontSize]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontSize);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.FontStyle] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ListItem.Height] = "47px";

      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 30, AdjustmentType.Darken);
      // The two-argument form is used here, with -15 and no AdjustmentType, unlike most other
      // adjusted references in this method.
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveText, -15);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BorderStyle] = "solid";
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BorderWidth] = "1px";
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.HeaderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.SelectedItem.HeaderFontWeight] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.HeadingText.FontWeight);
      // Reorder items copy the selected item's background, border colour and border width through
      // references. They differ from it only by the dashed border style.
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ReorderItem.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BackgroundColor);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ReorderItem.BorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BorderColor);
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ReorderItem.BorderStyle] = "dashed";
      theme000elem[ThemeComponents.CommonComponents.ReportPacks.ReorderItem.BorderWidth] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.ReportPacks.SelectedItem.BorderWidth);

      // A gradient rectangle image is built now by PredefinedImages from two references. One end
      // is Grids.Header.BackgroundColor with 30 and Darken, the other Grids.Header.BackgroundColor
      // itself, which traces back to the InputFieldDisabledBackground literal.
      theme000elem[ThemeComponents.CommonComponents.Scorecards.Header.BackgroundImage] =
        PredefinedImages.MakeGradientRectangleImage("29px", "4px",
                ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Header.BackgroundColor, 30, AdjustmentType.Darken),
                ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Grids.Header.BackgroundColor), true);
          
      // The context menu images mix GIF and SVG assets, all resolved now through
      // ContentUrlResolver.
      theme000elem[ThemeComponents.CommonComponents.Menus.Image.MenuIcon] = ContentUrlResolver.Instance.Create(PortalContent.Controls_ContextMenu_Images_mnuGroup_gif);
      theme000elem[ThemeComponents.CommonComponents.Menus.Image.Check] = ContentUrlResolver.Instance.Create(PortalContent.Controls_ContextMenu_Images_check_gif);
      theme000elem[ThemeComponents.CommonComponents.Menus.Image.GrayCheck] = ContentUrlResolver.Instance.Create(PortalContent.Controls_ContextMenu_Images_greyedCheck_gif);
      theme000elem[ThemeComponents.CommonComponents.Menus.Image.MenuArrow] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_ArrowRight_svg);

      theme000elem[ThemeComponents.CommonComponents.Menus.MenuItem.FontSize] = "11px";
      theme000elem[ThemeComponents.CommonComponents.Menus.MenuItem.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveText);
      theme000elem[ThemeComponents.CommonComponents.Menus.MenuItem.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground);
      // Menu border, disabled text and break colours are built from the menu item keys, which
      // follow InactiveBackground and ActiveText. The border is the item background with 5 and
      // Darken, and the break is the same background with 40 and Darken.
      theme000elem[ThemeComponents.CommonComponents.Menus.MenuItem.BorderColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Menus.MenuItem.BackgroundColor, 5, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.Menus.HoverItem.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Menus.MenuItem.FontColor);
      // This is the start of a chain of four: Portal.NavigationPane.Tree.HoverColor is tied to
      // Trees.Hover.BackgroundColor. That key is tied to this one, this one to
      // InputFieldTextActive, and InputFieldTextActive to Branding.LightHighlightColor.
      theme000elem[ThemeComponents.CommonComponents.Menus.HoverItem.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldTextActive);
      // The disabled colour passes only 50 as the amount, without an AdjustmentType.
      theme000elem[ThemeComponents.CommonComponents.Menus.DisabledItem.FontColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Menus.MenuItem.FontColor, 50);
      theme000elem[ThemeComponents.CommonComponents.Menus.MenuBreak.BackgroundColor] =
        ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Menus.MenuItem.BackgroundColor, 40, AdjustmentType.Darken);

      // Unlike the references elsewhere, this reads the value already stored under ActiveText and
      // copies it. It holds the literal set for ActiveText above rather than a reference to that
      // key, so the statement depends on the ActiveText assignment having run first.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarOption.Color]
        = theme000elem[ThemeComponents.BaseComponent.ActiveText];
      // Copied by value in the same way, here from InactiveHighlight.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarOption.Background]
        = theme000elem[ThemeComponents.BaseComponent.InactiveHighlight];
      // One size string drives both the toolbar picture padding, stored as "18px", and the Size
      // parameter of every generated toolbar icon, so changing it changes both together.
      string size = "18";
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarOption.PicturePadding]
        = size + "px";
      UrlParameter sizeParam = new UrlParameter("Size", size);
      // The colour parameter is read from ToolBarOption.Color, which was just copied from
      // ActiveText, so the generated icon URLs carry "#3B3B3B" fixed at build time. The same two
      // UrlParameter objects, sizeParam and color, are passed to all seven generated toolbar
      // images.
      UrlParameter color = new UrlParameter("Color", theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarOption.Color]);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Underline]
        = ImageGeneratorUrlHelper.GetContentUrl(
                          "GarmeFen.Portal.Controls.UserControls.Images.FormattingUnderline.xaml",
                          sizeParam,
                          color
                          );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Italic]
        = ImageGeneratorUrlHelper.GetContentUrl(
                      "GarmeFen.Portal.Controls.UserControls.Images.FormattingItalic.xaml",
                      sizeParam,
                      color
                      );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Bold]
        = ImageGeneratorUrlHelper.GetContentUrl(
                      "GarmeFen.Portal.Controls.UserControls.Images.FormattingBold.xaml",
                      sizeParam,
                      color
                      );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Strikethrough]
        = ImageGeneratorUrlHelper.GetContentUrl(
                    "GarmeFen.Portal.Controls.UserControls.Images.FormattingStrikethrough.xaml",
                    sizeParam,
                    color
                    );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.BackgroundColor]
        = ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.FormattingFillColor.xaml",
                  sizeParam,
                  color
                  );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.FontColor]
        = ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.FormattingFontColor.xaml",
                  sizeParam,
                  color
                  );
      // From here on, every toolbar image except Cut is a static asset from ContentUrlResolver, so
      // none of them take the size or colour parameters.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.InsertPageBreak]
                = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_RichTextEditor_InsertPageBreak_png);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Spriteburner]
        = ContentUrlResolver.Instance.Create(PortalContent.Images_Sprited_image_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.PelvazoCalcMeasure]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.PelvazoNamedSet]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_NamedSets_IconNamedSet_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.PelvazoReportLink]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Images_Link_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.PelvazoTuples]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_TreeViews_DimensionTrees_Images_Tuple_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.PelvazoTupleInput]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_Properties_svg);
      // Cut is generated from a template like the formatting icons above. Copy and Paste next to
      // it are static SVG assets.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Cut]
        = ImageGeneratorUrlHelper.GetContentUrl(
                      "GarmeFen.Portal.Controls.UserControls.Images.FormattingCut.xaml",
                      sizeParam,
                      color
                      );
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Copy] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_Copy_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Paste]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_Paste_svg);

      // The alignment, indent, script, list, inline HTML and clear-formatting icons are all static
      // SVG assets.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.LeftAlign] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingHorizLeft_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.RightAlign] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingHorizRight_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.CenterAlign] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingHorizCenter_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Indent] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingIndentIncrease_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Outdent] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingIndentDecrease_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Subscript] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingSubscript_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Superscript] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingSuperscript_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.Numbering] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingNumbering_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.BulletPoint] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingBulletPoints_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.InlineHTML] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingHtml_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.JustifyAlign] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingHorizJustify_svg);
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.ToolBarImage.ClearFormatting] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_FormattingClear_svg);

      // Stores the page-break token text from RichTextEditorText, not a style value, so the theme
      // carries this text along with its styles.
      theme000elem[ThemeComponents.CommonComponents.HtmlEditor.TokenText.PageBreak] = RichTextEditorText.Token_PageBreak;

      // Tree items take all their font settings from UI.NormalText. Background and border are both
      // tied to ActiveBackground, so a tree item's border matches its background.
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.FontFace]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontFace);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.FontSize]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontSize);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.FontStyle]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.FontWeight]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.UI.NormalText.FontWeight);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground);
      theme000elem[ThemeComponents.CommonComponents.Trees.Item.Border]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ActiveBackground);
      // Selected and hovered tree items keep the item font settings. Only the selected background
      // changes, to InputFieldBorder.
      theme000elem[ThemeComponents.CommonComponents.Trees.SelectedItem.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Item.FontColor);
      theme000elem[ThemeComponents.CommonComponents.Trees.SelectedItem.FontSize]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Item.FontSize);
      theme000elem[ThemeComponents.CommonComponents.Trees.SelectedItem.FontStyle]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Item.FontStyle);
      theme000elem[ThemeComponents.CommonComponents.Trees.SelectedItem.FontWeight]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Item.FontWeight);
      theme000elem[ThemeComponents.CommonComponents.Trees.SelectedItem.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder);
      theme000elem[ThemeComponents.CommonComponents.Trees.Hover.BackgroundColor]
              = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Menus.HoverItem.BackgroundColor);
      theme000elem[ThemeComponents.CommonComponents.Trees.Hover.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Item.FontColor);

      // Active and inactive tabs are both tied to InactiveBackground, so with these defaults they
      // have the same background.
      theme000elem[ThemeComponents.CommonComponents.Tabs.Active.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground);
      theme000elem[ThemeComponents.CommonComponents.Tabs.Inactive.BackgroundColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground);

      // The step selector states are set as follows: selected follows InputFieldBorder, normal is
      // InactiveHighlight with 1 and Darken, hover is InactiveBackground with 15 and Darken, and
      // disabled is InactiveBorder.
      theme000elem[ThemeComponents.CommonComponents.StepSelector.BackgroundColor.Selected]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder);
      theme000elem[ThemeComponents.CommonComponents.StepSelector.BackgroundColor.Normal]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveHighlight, 1, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.StepSelector.BackgroundColor.Hover]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.CommonComponents.StepSelector.BackgroundColor.Disabled]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBorder);
      theme000elem[ThemeComponents.CommonComponents.StepSelector.Title.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries6, 40, AdjustmentType.Darken);

      // Four tree connector line images, static GIF assets for the first, middle, last and root
      // positions.
      theme000elem[ThemeComponents.CommonComponents.DevExImage.TreeLineFirst]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_DevExpressResources_Images_TreeLineFirst_gif);
      theme000elem[ThemeComponents.CommonComponents.DevExImage.TreeLineMiddle]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_DevExpressResources_Images_TreeLineMiddle_gif);
      theme000elem[ThemeComponents.CommonComponents.DevExImage.TreeLineLast]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_DevExpressResources_Images_TreeLineLast_gif);
      theme000elem[ThemeComponents.CommonComponents.DevExImage.TreeLineRoot]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_DevExpressResources_Images_TreeLineRoot_gif);

      // The ribbon font is a white literal rather than a reference to ReversedText. The ribbon
      // background is the only entry in this method tied to Branding.DarkBrandColor.
      theme000elem[ThemeComponents.Portal.Ribbon.Font] = "#FFFFFF";
      theme000elem[ThemeComponents.Portal.Ribbon.Background] = ThemeComponents.Helper.ComponentReference(ThemeComponents.Branding.DarkBrandColor);
      theme000elem[ThemeComponents.Portal.NavigationPane.Image.Arrow] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_ArrowDown_svg);
      theme000elem[ThemeComponents.Portal.NavigationPane.Image.ShowArrow] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_Images_ArrowLeft_svg);

      // The navigation pane tree reuses the tree colours: its selected colour comes from the tree
      // selected font colour and its hover colour from the tree hover background.
      theme000elem[ThemeComponents.Portal.NavigationPane.Tree.SelectedColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.SelectedItem.FontColor);
      theme000elem[ThemeComponents.Portal.NavigationPane.Tree.HoverColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Trees.Hover.BackgroundColor);
      theme000elem[ThemeComponents.Portal.ResourceExplorer.Image.LoadingImage] = ContentUrlResolver.Instance.Create(PortalContent.Controls_TreeViews_Images_populating_gif);
      // The status ribbon values are literals. The font matches the ActiveText literal but is not
      // tied to it.
      theme000elem[ThemeComponents.Portal.StatusRibbon.Background] = "#F2F2F2";
      theme000elem[ThemeComponents.Portal.StatusRibbon.Font] = "#3B3B3B";

      // Query placeholder text is tied to Caption.FontSize, a size, and the border to
      // Caption.FontColor. Background and hover background come from the base backgrounds.
      theme000elem[ThemeComponents.Portal.QueryPlaceHolders.Base.Text]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Caption.FontSize);
      theme000elem[ThemeComponents.Portal.QueryPlaceHolders.Base.Border]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Caption.FontColor);
      theme000elem[ThemeComponents.Portal.QueryPlaceHolders.Base.Background]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.TopLevelBackground);
      theme000elem[ThemeComponents.Portal.QueryPlaceHolders.Base.BackgroundHover]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);

      // Twelve colour picker images, all static assets resolved now through ContentUrlResolver.
      theme000elem[ThemeComponents.Portal.ColorPicker.Background] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Background_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Overlay] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Overlay_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Indicator] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Indicator_gif);
      theme000elem[ThemeComponents.Portal.ColorPicker.Select] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Select_gif);
      theme000elem[ThemeComponents.Portal.ColorPicker.MoreColors] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_MoreColors_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Red] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Red_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Green] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Green_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Blue] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Blue_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Hue] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Hue_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Saturation] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Saturation_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Brightness] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Brightness_png);
      theme000elem[ThemeComponents.Portal.ColorPicker.Hex] = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ColorPicker_Images_Hex_png);

      // Slicer text is Base.ForegroundColor with 40 and Darken, the same derivation used for the
      // chart active font colour.
      theme000elem[ThemeComponents.Portal.Slicer.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor, 40, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.Slicer.FontWeight] = "bold";
      
      // Stored as the text "False", the form bool.ToString() produces, because every theme value
      // here is a string.
      theme000elem[ThemeComponents.Portal.PivotTable.Formatting.ToBeDefaultFormatted] = "False";
      theme000elem[ThemeComponents.Portal.PivotTable.Formatting.TextDecoration] = "none";
      // The pivot formatting background is also the source of the drill-through formatting
      // background. SortButtonMargin also serves as the source of the drill-through formatting
      // size.
      theme000elem[ThemeComponents.Portal.PivotTable.Formatting.Background]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.Formatting.SortButtonMargin] = "0px";
      
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PivotTableDropArrowLeft]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowLeft_gif);
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PivotTableDropArrowRight]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowRight_gif);
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PivotTableDropArrowUp]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowUp_gif);
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PivotTableDropArrowDown]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DropArrowDown_gif);
      // Six drill buttons come from one SVG template with a fixed outline. They differ only in
      // Fill, three literal shades, and Angle, "0" for the Up keys and "45" for the Left keys.
      // Every colour here is a literal, so palette and branding changes do not reach these
      // buttons.
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillUp] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#FFFFFF"),
                  new UrlParameter("Angle", "0")
                  );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillLeft] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#FFFFFF"),
                  new UrlParameter("Angle", "45")
                  );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillUpPressed] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#616161"),
                  new UrlParameter("Angle", "0")
                  );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillLeftPressed] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#616161"),
                  new UrlParameter("Angle", "45")
                  );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillUpHover] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#AFAFAF"),
                  new UrlParameter("Angle", "0")
                  );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillLeftHover] =
        ImageGeneratorUrlHelper.GetContentUrl(
                  "GarmeFen.Portal.Controls.UserControls.Images.ExpandCollapse.svg",
                  new UrlParameter("Outline", "#3B3B3B"),
                  new UrlParameter("Fill", "#AFAFAF"),
                  new UrlParameter("Angle", "45")
                  );
      // The add and remove images pass only the template name, with no parameters.
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillAdd] =
        ImageGeneratorUrlHelper.GetContentUrl(
                      "GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables.Images.Insert.svg"
                      );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillRemove] =
        ImageGeneratorUrlHelper.GetContentUrl(
                        "GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables.Images.Remove.svg"
                      );
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoDrillNoneIcon]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_noexpand_gif);
      theme000elem[ThemeComponents.Portal.PivotTable.Image.PelvazoCommentIcon]
        = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_CommentCorner_gif);
      // The thin and horizontal border images are gradient rectangles running from ReversedText to
      // InputFieldBorder with -15 and Darken. Their sizes are bare numbers, swapped between the
      // two, 1 by 4 and 4 by 1. The final flag differs too: false here and true for the horizontal
      // one.
      theme000elem[ThemeComponents.Portal.PivotTable.Image.ThinBorder]
        = PredefinedImages.MakeGradientRectangleImage("1", "4",
                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ReversedText),
                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder, -15, AdjustmentType.Darken), false);
      theme000elem[ThemeComponents.Portal.PivotTable.Image.HorizBorder]
                        = PredefinedImages.MakeGradientRectangleImage("4", "1",
                                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ReversedText),
                                ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder, -15, AdjustmentType.Darken), true);
      // The colour here is the ComponentReference value itself, InputFieldBorder with -33 and
      // Lighten, passed as a URL parameter. The editor toolbar icons instead pass a colour read
      // back from the theme.
      theme000elem[ThemeComponents.Portal.PivotTable.Image.ColorTile]
                 = ImageGeneratorUrlHelper.GetContentUrl(
                     "GarmeFen.Portal.Pages.Images.ColorTile.xaml"
                    , new UrlParameter("Color", ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InputFieldBorder, -33, AdjustmentType.Lighten))
                     );


      // Pivot table base text follows NormalFontFace and the CommonComponents.NormalText style,
      // weight and colour, with its own 9pt size.
      theme000elem[ThemeComponents.Portal.PivotTable.Base.FontFace]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalFontFace);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.FontSize] = "9pt";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontColor);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.FontStyle]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontStyle);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.FontWeight]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.FontWeight);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.TextDecoration] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.SubtotalBackgroundColor] = "transparent";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.Padding] = "8px";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.TextAlign] = "right";
      // The four width keys BorderWth, BorderWid2, BorderWid3 and BorderWid4 are each set
      // separately. Drill-through references each of them by name, but it sets its own mWth,
      // mWid2, mWid3 and mWid4 as literals, so changing the base m keys leaves drill-through
      // unchanged.
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderWth] = "0px";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderWid2] = "0px";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderWid3] = "0px";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderWid4] = "0px";
      // All four pivot border colours are the same InactiveBackground with 15 and Darken, built
      // separately so each can change alone. The drill-through borders reference each of them.
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.MajorBorderColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderColorMaster]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.BorderColorMajorMaster]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.Base.mWth] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.mWid2] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.mWid3] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.Base.mWid4] = "none";
      // Parent items set the bold weight that the parent column and row headers reference. Summary
      // and subtotal headers carry their own bold literals instead.
      theme000elem[ThemeComponents.Portal.PivotTable.Items.Parent.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.Items.Summary.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.ParentColumn.FontWeight]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Items.Parent.FontWeight);
      theme000elem[ThemeComponents.Portal.PivotTable.Header.ParentRow.FontWeight]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Items.Parent.FontWeight);
      // The microchart sizes are in px: a default width of 150px and sparklines 25px high and 8px
      // wide.
      theme000elem[ThemeComponents.Portal.PivotTable.Items.MicroChart.DefaultWidth] = "150px";
      theme000elem[ThemeComponents.Portal.PivotTable.Items.MicroChart.SparkLineHeight] = "25px";
      theme000elem[ThemeComponents.Portal.PivotTable.Items.MicroChart.SparkLineWidth] = "8px";
      // Column headers are centred and middle-aligned vertically. Row headers are left-aligned and
      // top-aligned.
      theme000elem[ThemeComponents.Portal.PivotTable.Header.Column.VerticalAlign] = "middle";

      theme000elem[ThemeComponents.Portal.PivotTable.Header.Column.TextAlign] = "center";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.Row.VerticalAlign] = "top";

      theme000elem[ThemeComponents.Portal.PivotTable.Header.Row.TextAlign] = "left";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.SummaryColumn.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.SummaryRow.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.SubtotalColumn.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.Header.SubtotalRow.FontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.TextDecoration] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.Background]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Formatting.Background);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Formatting.Size]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Formatting.SortButtonMargin);
      // Drill-through cells are smaller and tighter than base pivot cells: 8pt text and 4px
      // padding, against 9pt and 8px.
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.FontSize] = "8pt";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.Padding] = "4px";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderWth]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderWth);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderWid2]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderWid2);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderWid3]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderWid3);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderWid4]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderWid4);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderColor);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.MajorBorderColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.MajorBorderColor);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderColorMaster]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderColorMaster);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.BorderColorMajorMaster]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.Portal.PivotTable.Base.BorderColorMajorMaster);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.mWth] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.mWid2] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.mWid3] = "none";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Base.mWid4] = "none";
      // The selected drill-through item is InactiveBackground with 5 and Darken, the smallest
      // amount applied to InactiveBackground in this method.
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Items.Selected]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 5, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Header.BorderWidth] = "1px";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Header.BorderStyle] = "solid";
      theme000elem[ThemeComponents.Portal.PivotTable.DrillThrough.Header.BorderColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.InactiveBackground, 15, AdjustmentType.Darken);
      // A plain string here, unlike the gauge legend placement, which is taken from the
      // LegendPlacement enum.
      theme000elem[ThemeComponents.Portal.Chart.LegendPlacement] = "RightTop";
      theme000elem[ThemeComponents.Portal.Chart.FontFamily] = "Verdana";
      theme000elem[ThemeComponents.Portal.Chart.FontSize] = "11.5px";
      theme000elem[ThemeComponents.Portal.Chart.ActiveFontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor, 40, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.Chart.ActiveFontWeight] = "bold";
      theme000elem[ThemeComponents.Portal.Chart.InactiveFontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor);
      // The axis and plot lines darken Base.BorderColor by different amounts: 18 for major grid
      // lines, 12 for the axis line, 50 for minor grid lines and 25 for the plot border.
      theme000elem[ThemeComponents.Portal.Chart.AxisMajorGridLineColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.BorderColor, 18, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.Chart.AxisLineColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.BorderColor, 12, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.Chart.AxisMinorGridLineColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.BorderColor, 50, AdjustmentType.Darken);
      theme000elem[ThemeComponents.Portal.Chart.FontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor);
      theme000elem[ThemeComponents.Portal.Chart.TitleFontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor);
      theme000elem[ThemeComponents.Portal.Chart.LegendFontColor]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.ForegroundColor);
      // Each chart series is tied to the BaseComponent series key with the same number, so editing
      // the palette recolours the charts.
      theme000elem[ThemeComponents.Portal.Chart.Series1]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries1);
      theme000elem[ThemeComponents.Portal.Chart.Series2]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries2);
      theme000elem[ThemeComponents.Portal.Chart.Series3]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries3);
      theme000elem[ThemeComponents.Portal.Chart.Series4]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries4);
      theme000elem[ThemeComponents.Portal.Chart.Series5]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries5);
      theme000elem[ThemeComponents.Portal.Chart.Series6]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.NormalSeries6);
      theme000elem[ThemeComponents.Portal.Chart.PlotBorderColour]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.Base.BorderColor, 25, AdjustmentType.Darken);
      // The chart background and contrast colours come from ReversedText and Black, both literals
      // in the base palette.
      theme000elem[ThemeComponents.Portal.Chart.BackgroundColour]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.ReversedText);
      theme000elem[ThemeComponents.Portal.Chart.ContrastColour]
        = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.Black);
      theme000elem[ThemeComponents.Portal.Chart.NoDataImage] =
        ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ResourceControls_Images_IconWarning_png);
      // The import step colours are built as follows: text from NormalText.DisabledColor,
      // completed steps from GoodColor, and the completed border from GoodColor with -20, Default
      // and Increase.
      theme000elem[ThemeComponents.Portal.Import.Steps.Text] = ThemeComponents.Helper.ComponentReference(ThemeComponents.CommonComponents.NormalText.DisabledColor);
      theme000elem[ThemeComponents.Portal.Import.Steps.Complete] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.GoodColor);
      theme000elem[ThemeComponents.Portal.Import.Steps.CompleteBorder] = ThemeComponents.Helper.ComponentReference(ThemeComponents.BaseComponent.GoodColor, -20, AdjustmentType.Default, AdjustmentDirection.Increase);
      // A bare number with no unit, stored as given.
      theme000elem[ThemeComponents.Portal.InterfaceHeight.Default] = "20";
      // Returns the filled theme. Nothing in this class keeps a reference to it.
      return theme000elem;
    }
  }
}
