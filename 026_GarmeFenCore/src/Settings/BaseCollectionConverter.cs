/*
 * Converts between a comma-separated string and a collection of T for collection-valued settings,
 * using the TypeDescriptor converter for T on each item. The HtmlEncodeAmpersandAndComma and
 * HtmlDecodeAmpersandAndComma pair escapes ampersands and commas inside items, so that a comma
 * within an item is not read as a separator. Subclasses only supply the empty collection to fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// Used for the type converter for ISettings that are collections.
    /// </summary>
    public abstract class BaseCollectionConverter<T> : TypeConverter
    {
        /// <summary>
        /// Creates a new, empty collection.
        /// </summary>
        public abstract ICollection<T> CreateCollectionInstance();

        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <inheritdoc/>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <inheritdoc/>
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            string items = value as string
                ?? throw GetConvertFromException(value);
            var converter = TypeDescriptor.GetConverter(typeof(T));
            var newCollection = CreateCollectionInstance();

            // An empty string yields an empty collection. Without this check, Split would return
            // one empty item and the converter would be asked to parse it.
            if (items.Length == 0)
                return newCollection;

            // For example, with T as int, "1,2,3" splits into three strings, and each one is
            // converted and added in order.
            var itemStrings = items.Split(',');
            foreach (var itemString in itemStrings)
            {
                var decodedItemString = itemString.HtmlDecodeAmpersandAndComma();
                T item = (T)converter.ConvertFromString(decodedItemString);
                newCollection.Add(item);
            }

            return newCollection;
        }

        /// <inheritdoc/>
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            // Only string is supported as a target, which matches CanConvertTo.
            if (destinationType != typeof(string))
                throw GetConvertToException(value, destinationType);

            var items = (IEnumerable<T>)value;
            var stringValues = items.Join(",", item => item.ToString().HtmlEncodeAmpersandAndComma());
            return stringValues;
        }
    }
}
