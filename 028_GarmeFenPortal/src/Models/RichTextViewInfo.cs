using System.Collections.Generic;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Client provided information about how the UI should get to the view area for the
/// <see cref="RichTextObject"/> resource type.
/// </summary>
public class RichTextViewInfo : ResourceViewInfo<RichTextObject>
{
    /// <summary>
    /// Adds the rich text print sheet after any sheets from the base type.
    /// </summary>
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.Append("GarmeFen.Portal.Styles.Print.RichTextObjectPrint.less");
}
