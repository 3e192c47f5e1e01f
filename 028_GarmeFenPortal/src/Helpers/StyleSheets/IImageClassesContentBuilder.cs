/*
 * Builds a string of image classes from content paths.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.StyleSheets;

public interface IImageClassesContentBuilder
{
    string Build(IEnumerable<ContentPath> images);
}
