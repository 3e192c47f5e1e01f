/*
 * Defines the core setting classes that the converters build. Each holds a Key, a typed Value and,
 * for captioned kinds, a Caption, all set once in the constructor and exposed through get-only
 * properties. Every constructor rejects a null key, caption or reference-type value with
 * ArgumentException. Accept hands the instance to the matching overload of an
 * IDataSourceSettingVisitor, which is how the dictionary and DTO converters choose per-kind
 * behaviour without type tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Settings
{
    public class DataSourceStringSetting : IDataSourceStringSetting
    {
        public DataSourceStringSetting( string key, string value )
        {
            // The exception thrown is ArgumentException with nameof(key) as its message, not
            // ArgumentNullException, so ParamName stays null and callers must catch
            // ArgumentException. Only null is rejected; an empty key passes.
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public string Value { get; }

        /// <summary>
        /// Passing this picks Visit(IDataSourceStringSetting) at compile time, and the visitor's
        /// result of type T is returned unchanged.
        /// </summary>
        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceBooleanSetting : IDataSourceBooleanSetting
    {
        /// <summary>
        /// A bool cannot be null, so only the key is checked.
        /// </summary>
        public DataSourceBooleanSetting( string key, bool value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value;
        }

        public string Key { get; }

        public bool Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceFileSetting : IDataSourceFileSetting
    {
        public DataSourceFileSetting( string key, string value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public string Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourcePasswordSetting : IDataSourcePasswordSetting
    {
        public DataSourcePasswordSetting( string key, string value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public string Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceCharacterSetting : IDataSourceCharacterSetting
    {
        /// <summary>
        /// A char cannot be null, so any character, '\0' included, is accepted.
        /// </summary>
        public DataSourceCharacterSetting( string key, char value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value;
        }

        public string Key { get; }

        public char Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceLongSetting : IDataSourceLongSetting
    {
        /// <summary>
        /// Any long is accepted, including zero and negative values.
        /// </summary>
        public DataSourceLongSetting( string key, long value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value;
        }

        public string Key { get; }

        public long Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceDateTimeSetting : IDataSourceDateTimeSetting
    {
        /// <summary>
        /// Any DateTime is accepted, including default(DateTime), and its Kind is kept as passed.
        /// </summary>
        public DataSourceDateTimeSetting( string key, DateTime value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value;
        }

        public string Key { get; }

        public DateTime Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceEnumSetting : IDataSourceEnumSetting
    {
        /// <summary>
        /// All three strings are required, but only null is rejected, so an empty caption or value
        /// passes.
        /// </summary>
        public DataSourceEnumSetting( string key, string caption, string value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Caption = caption ?? throw new ArgumentException( nameof(caption) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public string Caption { get; }

        public string Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceStringListSetting : IDataSourceStringListSetting
    {
        /// <summary>
        /// The list is stored by reference, not copied. If the caller passes a mutable list and
        /// changes it later, the changes show through Value. An empty list is allowed.
        /// </summary>
        public DataSourceStringListSetting( string key, IReadOnlyList<string> value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public IReadOnlyList<string> Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }


    public class DataSourceOptionedCharacterSetting : IDataSourceOptionedCharacterSetting
    {
        /// <summary>
        /// The caption is checked for null, but the char value needs no check.
        /// </summary>
        public DataSourceOptionedCharacterSetting( string key, string caption, char value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Caption = caption ?? throw new ArgumentException( nameof(caption) );
            Value = value;
        }

        public string Key { get; }

        public string Caption { get; }

        public char Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceOptionedLongSetting : IDataSourceOptionedLongSetting
    {
        public DataSourceOptionedLongSetting( string key, string caption, long value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Caption = caption ?? throw new ArgumentException( nameof(caption) );
            Value = value;
        }

        public string Key { get; }

        public string Caption { get; }

        public long Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    public class DataSourceOptionedStringSetting : IDataSourceOptionedStringSetting
    {
        public DataSourceOptionedStringSetting( string key, string caption, string value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            Caption = caption ?? throw new ArgumentException( nameof(caption) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Key { get; }

        public string Caption { get; }

        public string Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }

    /// <summary>
    /// Caption/value pair used for the entries of an optioned string list. Unlike the setting
    /// classes it has no key and no Accept, so it is never visited on its own.
    /// </summary>
    public class OptionedString : IOptionedString
    {
        public OptionedString( string caption, string value )
        {
            Caption = caption ?? throw new ArgumentException( nameof(caption) );
            Value = value ?? throw new ArgumentException( nameof(value) );
        }

        public string Caption { get; }

        public string Value { get; }
    }

    /// <summary>
    /// Unlike the plain string list setting, this one stores its own copy of the entries.
    /// </summary>
    public class DataSourceOptionedStringListSetting : IDataSourceOptionedStringListSetting
    {
        public DataSourceOptionedStringListSetting( string key, IReadOnlyList<IOptionedString> value )
        {
            Key = key ?? throw new ArgumentException( nameof(key) );
            // The ?. turns a null argument into null, which the pattern then rejects. Otherwise
            // ToList makes a private copy that later changes to the caller's list cannot touch.
            // The entries themselves are not checked and may be null.
            if ( value?.ToList() is not { } valueList )
                throw new ArgumentException( nameof(value) );
            Value = valueList;
        }

        public string Key { get; }

        public IReadOnlyList<IOptionedString> Value { get; }

        public T Accept<T>( IDataSourceSettingVisitor<T> settingVisitor ) => settingVisitor.Visit( this );
    }
}
