/*
 * Print style sheets for report packs: the base list with the table-of-contents print sheet
 * appended.
 */
using System.Collections.Generic;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

public class ReportPackViewInfo : ResourceViewInfo<ReportPack>
{
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.Append("GarmeFen.Portal.Styles.Print.TableOfContentsPrint.less");
}
