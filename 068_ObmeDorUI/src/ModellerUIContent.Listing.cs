// The listing of the modeller's content files that the code names: the other half of the partial
// ModellerUIContent (a generated listing: one static ContentPath a file, named by its path with '/' and '.'
// written as '_'). The files themselves are not in the tree; only the names the code reads are listed,
// each under the modeller's content source (ModellerUIContentSource.BasePath).
using Pelvazo.Web.Core;

namespace ObmeDor.UI
{
    public partial class ModellerUIContent
    {
        public static readonly ContentPath Images_DataSourceGeneric_svg = new ContentPath("Modeller/UI", @"Images/DataSourceGeneric.svg");
    }
}
