using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// Supplies helper methods for getting SettingsProperty attribute
    /// values.
    /// </summary>
    public sealed class SettingsPropertyHelper
    {
        /// <summary>
        /// Private constructor, since the class has only static members.
        /// </summary>
        private SettingsPropertyHelper()
        {
        }

        /// <summary>
        /// Returns true if the property is marked with the
        /// ApplicationScopedSettingAttribute
        /// </summary>
        public static Boolean IsApplicationScoped(SettingsProperty property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            // Searches the attribute values of the property's attribute table for an
            // ApplicationScopedSettingAttribute.
            foreach (DictionaryEntry d in property.Attributes)
            {
                // Only the exact type matches; a subclass of ApplicationScopedSettingAttribute
                // does not count.
                if (d.Value.GetType() == typeof(ApplicationScopedSettingAttribute))
                    return true;
            }
            return false;
        }

        public static String DefaultCategory
        {
            get { return "Miscellaneous"; }
        }

        /// <summary>
        /// If the specified property is marked with a CategoryAttribute,
        /// the category name is returned.  Otherwise, the default category
        /// is returned, or null if no property is given.
        /// </summary>
        public static String GetCategory(SettingsProperty property)
        {
            if (property == null)
                return null;

            foreach (DictionaryEntry d in property.Attributes)
            {
                // The first CategoryAttribute found wins; this uses "is", so subclasses match too.
                if (d.Value is CategoryAttribute)
                {
                    var cAttrib = (CategoryAttribute)d.Value;
                    return cAttrib.Category;
                }
            }
            return DefaultCategory;
        }
    }
}
