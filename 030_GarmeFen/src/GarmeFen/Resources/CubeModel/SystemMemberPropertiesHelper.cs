using System;
using System.Collections.Generic;

namespace GarmeFen.Resources.CubeModel
{
    /// <summary>
    ///     Helper class for dealing with System properties
    ///     <see href="https://msdn.microsoft.com/en-us/library/ms126179.aspx" />
    /// </summary>
    public static class SystemMemberPropertiesHelper
    {
        /// <summary>
        ///     Caption property
        /// </summary>
        public const string CaptionProperty = "Caption";

        /// <summary>
        /// The default HashSet comparer is case-sensitive and ordinal, so "caption" or "uname" is
        /// not treated as reserved.
        /// </summary>
        private static readonly HashSet<string> SystemProperties = new HashSet<string>
        {
            "UName",
            CaptionProperty,
            "LName",
            "LNum",
            "DisplayInfo",
            "MEMBER_TYPE",
            "MEMBER_VALUE",
            "HIERARCHY_UNIQUE_NAME",
            "PARENT_UNIQUE_NAME",
            "CHILDREN_CARDINALITY",
            "CUSTOM_ROLLUP",
            "DIMENSION_UNIQUE_NAME",
            "LEVEL_UNIQUE_NAME"
        };

        /// <summary>
        ///     Checks if specified property name is reserved by the system properties
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <returns>Check result</returns>
        public static bool IsSystemPropertyName(this string propertyName)
        {
            // A null name throws here, because the extension can be called on a null string.
            return SystemProperties.Contains(propertyName);
        }
    }
}
