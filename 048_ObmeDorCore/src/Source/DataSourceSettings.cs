/*
 * Concrete immutable setting types, one per setting kind, each holding a key and a typed value,
 * some with a caption, plus a Match helper that dispatches on the kind. Each type's Accept calls
 * the visitor overload for its own interface, which is how SettingValueVisitor and the dictionary
 * converter reach the right branch without type tests. Match does the same with delegates through
 * a type switch. Reference-typed constructor arguments are checked for null; value-typed ones
 * cannot be null and are stored as given.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Source
{
    /// <summary>
    /// Plain text setting; both key and value are required.
    /// </summary>
    public class DataSourceStringSetting : IDataSourceStringSetting
    {
        public DataSourceStringSetting(string key, string value)
        {
            // A null key throws ArgumentException, not ArgumentNullException, with the parameter
            // name as its message; the same pattern guards every constructor here.
            Key = key ?? throw new ArgumentException("key");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public string Value { get; }

        /// <summary>
        /// Passing this selects the visitor overload for IDataSourceStringSetting at compile time,
        /// so each type needs its own Accept rather than a shared one.
        /// </summary>
        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Only the key is checked; a bool value needs no null check.
    /// </summary>
    public class DataSourceBooleanSetting : IDataSourceBooleanSetting
    {
        public DataSourceBooleanSetting(string key, bool value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value;
        }

        public string Key { get; }
        public bool Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Stores a string value with the same shape as the string setting; only the visitor overload
    /// it dispatches to differs.
    /// </summary>
    public class DataSourceFileSetting : IDataSourceFileSetting
    {
        public DataSourceFileSetting(string key, string value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public string Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Holds the value as a plain string, same shape as the string setting but dispatched to its
    /// own visitor overload.
    /// </summary>
    public class DataSourcePasswordSetting : IDataSourcePasswordSetting
    {
        public DataSourcePasswordSetting(string key, string value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public string Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Single character value; SettingValueVisitor turns it into a one-character string for
    /// comparisons.
    /// </summary>
    public class DataSourceCharacterSetting : IDataSourceCharacterSetting
    {
        public DataSourceCharacterSetting(string key, char value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value;
        }

        public string Key { get; }
        public char Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// 64-bit integer value, which SettingValueVisitor passes through as the long member of its
    /// result.
    /// </summary>
    public class DataSourceLongSetting : IDataSourceLongSetting
    {
        public DataSourceLongSetting(string key, long value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value;
        }

        public string Key { get; }
        public long Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// DateTime value stored as given, with no conversion of its kind or time zone.
    /// </summary>
    public class DataSourceDateTimeSetting : IDataSourceDateTimeSetting
    {
        public DataSourceDateTimeSetting(string key, DateTime value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value;
        }

        public string Key { get; }
        public DateTime Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Keeps both the selected Value and its display Caption; all three arguments are required.
    /// </summary>
    public class DataSourceEnumSetting : IDataSourceEnumSetting
    {
        /// <summary>
        /// Argument order is key, caption, value, the same as the optioned types; swapping caption
        /// and value compiles but stores them reversed.
        /// </summary>
        public DataSourceEnumSetting(string key, string caption, string value)
        {
            Key = key ?? throw new ArgumentException("key");
            Caption = caption ?? throw new ArgumentException("caption");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public string Caption { get; }
        public string Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// The list reference is stored as given, not copied, so later changes to a mutable list passed
    /// in show through Value.
    /// </summary>
    public class DataSourceStringListSetting : IDataSourceStringListSetting
    {
        public DataSourceStringListSetting(string key, IReadOnlyList<string> value)
        {
            Key = key ?? throw new ArgumentException("key");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public IReadOnlyList<string> Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Character value with a caption; like the plain character kind it is compared as a string.
    /// </summary>
    public class DataSourceOptionedCharacterSetting : IDataSourceOptionedCharacterSetting
    {
        public DataSourceOptionedCharacterSetting(string key, string caption, char value)
        {
            Key = key ?? throw new ArgumentException("key");
            Caption = caption ?? throw new ArgumentException("caption");
            Value = value;
        }

        public string Key { get; }
        public string Caption { get; }
        public char Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// Long value with a caption; only the value takes part in condition evaluation.
    /// </summary>
    public class DataSourceOptionedLongSetting : IDataSourceOptionedLongSetting
    {
        public DataSourceOptionedLongSetting(string key, string caption, long value)
        {
            Key = key ?? throw new ArgumentException("key");
            Caption = caption ?? throw new ArgumentException("caption");
            Value = value;
        }

        public string Key { get; }
        public string Caption { get; }
        public long Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// String value with a caption; both must be non-null.
    /// </summary>
    public class DataSourceOptionedStringSetting : IDataSourceOptionedStringSetting
    {
        public DataSourceOptionedStringSetting(string key, string caption, string value)
        {
            Key = key ?? throw new ArgumentException("key");
            Caption = caption ?? throw new ArgumentException("caption");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Key { get; }
        public string Caption { get; }
        public string Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    /// <summary>
    /// A caption/value pair without a key or Accept, used as the element type of optioned string
    /// lists.
    /// </summary>
    public class OptionedString : IOptionedString
    {
        public OptionedString(string caption, string value)
        {
            Caption = caption ?? throw new ArgumentException("caption");
            Value = value ?? throw new ArgumentException("value");
        }

        public string Caption { get; }
        public string Value { get; }
    }

    public class DataSourceOptionedStringListSetting : IDataSourceOptionedStringListSetting
    {
        public DataSourceOptionedStringListSetting(string key, IReadOnlyList<IOptionedString> value)
        {
            Key = key ?? throw new ArgumentException("key");
            // Copies the input into a new List, so unlike DataSourceStringListSetting, later
            // changes to the caller's list do not reach Value. The null check runs before the
            // copy, so a null list throws ArgumentException rather than the List constructor's
            // exception.
            Value = new List<IOptionedString>(value ?? throw new ArgumentException("value"));
        }

        public string Key { get; }
        public IReadOnlyList<IOptionedString> Value { get; }

        public T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor) => settingVisitor.Visit(this);
    }

    public static class DataSourceSettingExtensions
    {
        /// <summary>
        /// Calls the delegate for the setting's kind and returns its result. Cases are tested top
        /// to bottom, so an object implementing several of these interfaces goes to the first one
        /// listed; a null setting or an unknown kind reaches default and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [Pure]
        public static T Match<T>(
            this IDataSourceSetting setting,
            [InstantHandle] Func<IDataSourceStringSetting, T> @string,
            [InstantHandle] Func<IDataSourcePasswordSetting, T> password,
            [InstantHandle] Func<IDataSourceCharacterSetting, T> character,
            [InstantHandle] Func<IDataSourceBooleanSetting, T> boolean,
            [InstantHandle] Func<IDataSourceFileSetting, T> file,
            [InstantHandle] Func<IDataSourceLongSetting, T> @long,
            [InstantHandle] Func<IDataSourceDateTimeSetting, T> dateTime,
            [InstantHandle] Func<IDataSourceEnumSetting, T> @enum,
            [InstantHandle] Func<IDataSourceStringListSetting, T> stringList,
            [InstantHandle] Func<IDataSourceOptionedCharacterSetting, T> optionedCharacter,
            [InstantHandle] Func<IDataSourceOptionedLongSetting, T> optionedLong,
            [InstantHandle] Func<IDataSourceOptionedStringSetting, T> optionedString,
            [InstantHandle] Func<IDataSourceOptionedStringListSetting, T> optionedStringList)
        {
            switch (setting)
            {
                case IDataSourceStringSetting str:
                    return @string(str);
                case IDataSourcePasswordSetting pass:
                    return password(pass);
                case IDataSourceCharacterSetting character1:
                    return character(character1);
                case IDataSourceBooleanSetting boolean1:
                    return boolean(boolean1);
                case IDataSourceFileSetting file1:
                    return file(file1);
                case IDataSourceLongSetting long1:
                    return @long(long1);
                case IDataSourceDateTimeSetting dateTimeSetting:
                    return dateTime(dateTimeSetting);
                case IDataSourceEnumSetting enumSetting:
                    return @enum(enumSetting);
                case IDataSourceStringListSetting strings:
                    return stringList(strings);
                case IDataSourceOptionedCharacterSetting optionedCharacterSetting:
                    return optionedCharacter(optionedCharacterSetting);
                case IDataSourceOptionedLongSetting optionedLongSetting:
                    return optionedLong(optionedLongSetting);
                case IDataSourceOptionedStringSetting optionedStringSetting:
                    return optionedString(optionedStringSetting);
                case IDataSourceOptionedStringListSetting optionedStringListSetting:
                    return optionedStringList(optionedStringListSetting);
                default:
                    throw new ArgumentOutOfRangeException(nameof(setting));
            }
        }
    }
}
