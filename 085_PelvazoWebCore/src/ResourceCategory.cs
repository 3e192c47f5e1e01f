using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using System.Resources;
using GarmeFen.Core.Resources;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Display names come from ResourceCategoryText and the values are exposed to TypeScript.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    [LocalizableEnum(typeof(ResourceCategoryText))]
    public enum ResourceCategory
    {
        /// <summary>
        /// All has the value 0, so it is also the default of an unset field.
        /// </summary>
        All             = 0,
        Report          = 1,
        Elements        = 2,
        Configuration   = 3,
        Publish         = 4,
        Package         = 5,
        Miscellaneous   = 6,
        DataModel       = 7,
        Legacy          = 8,
        /// <summary>
        /// The new-resource picker's Favourite tab, where SelectResourcePopup lists every type a second time.
        /// </summary>
        Favourite       = 9
    }
}
