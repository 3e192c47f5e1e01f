/*
 * Image keys for the HtmlEditor toolbar buttons; every member is tagged ImageComponent.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.HtmlEditor
{
  public enum ToolBarImage
  {
    /// <summary>
    /// BackgroundColor and FontColor here are image keys, not color keys, despite their names.
    /// </summary>
    [ImageComponent] BackgroundColor,
    [ImageComponent] Bold,
    [ImageComponent] BulletPoint,
    [ImageComponent] CenterAlign,
    [ImageComponent] ClearFormatting,
    [ImageComponent] Code,
    [ImageComponent] Copy,
    [ImageComponent] Cut,
    [ImageComponent] FontColor,
    [ImageComponent] Indent,
    [ImageComponent] Italic,
    /// <summary>
    /// The Insert keys cover page breaks, images, calculated members, named sets, links, current
    /// members and a further more option.
    /// </summary>
    [ImageComponent] InsertPageBreak,
    [ImageComponent] InsertImage,
    [ImageComponent] InsertCalcMember,
    [ImageComponent] InsertNamedSet,
    [ImageComponent] InsertLink,
    [ImageComponent] InsertCurrentMembers,
    [ImageComponent] InsertMore,
    /// <summary>
    /// The alignment keys are not adjacent: CenterAlign, JustifyAlign, LeftAlign and RightAlign sit
    /// apart in the declaration order.
    /// </summary>
    [ImageComponent] JustifyAlign,
    [ImageComponent] LeftAlign,
    [ImageComponent] Outdent,
    [ImageComponent] Numbering,
    [ImageComponent] Paste,
    [ImageComponent] RightAlign,
    [ImageComponent] Superscript,
    [ImageComponent] Subscript,
    [ImageComponent] Strikethrough,
    [ImageComponent] Underline,
    // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
    [ImageComponent] InlineHTML,
    [ImageComponent] PelvazoCalcMeasure,
    [ImageComponent] PelvazoNamedSet,
    [ImageComponent] PelvazoReportLink,
    [ImageComponent] PelvazoTupleInput,
    [ImageComponent] PelvazoTuples,
    [ImageComponent] Spriteburner
  }
}
