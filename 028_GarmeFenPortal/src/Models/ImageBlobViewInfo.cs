/*
 * Print style sheets for image blobs: the base list with the image view style sheet appended.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Blobs;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

public class ImageBlobViewInfo : ResourceViewInfo<ImageBlob>
{
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.Append("GarmeFen.Portal.Styles.ImageView.less");
}
