/*
 * Supplies the style sheets and theme preview thumbnail URLs shared by views of cell-set
 * resources, taking the list from CellSetInteractive and the URL from the cell-set thumbnail
 * helper.
 */
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

/// <summary>
/// The base class for a resource view class used with CellSets
/// </summary>
public abstract class CellSetResourceView<T> : InteractiveResourceView<T> where T : CellSetResource
{
    public override IEnumerable<string> ResourceStyleSheets
    {
        get
        {
            // The list comes straight from CellSetInteractive, so a change there affects every
            // derived view.
            return CellSetInteractive.StyleSheets;
        }
    }

    public override string ThemePreviewThumbnailUrl(Guid themeId)
    {
        return CellSetThemeThumbnailUrlHelper.MakeUrlForId(themeId);
    }
}
