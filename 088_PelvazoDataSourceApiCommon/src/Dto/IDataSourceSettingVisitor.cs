/*
 * Each method receives the setting's key and its typed value and returns a T, so one visitor can
 * handle every setting kind without type checks. The out variance lets a visitor that returns a
 * derived type be used where one returning a base type is expected.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// One method per setting kind; DataSourceSetting.Accept calls the one whose value is set.
    /// </summary>
    public interface IDataSourceSettingVisitor<out T>
    {
        T VisitString(string key, string stringValue);

        T VisitPassword(string key, string password);

        T VisitCharacter(string key, char characterValue);

        T VisitBoolean(string key, bool booleanValue);

        T VisitFile(string key, string file);

        T VisitLong(string key, long longValue);

        T VisitDateTime(string key, DateTime dateTimeValue);

        /// <summary>
        /// Enum values arrive as an OptionedString, the same type VisitOptionedString takes. Only
        /// the method that is called tells the two kinds apart.
        /// </summary>
        T VisitEnum(string key, OptionedString enumValue);

        T VisitStringList(string key, List<string> stringList);

        T VisitOptionedCharacter(string key, OptionedCharacter optionedCharacter);

        T VisitOptionedLong(string key, OptionedLong optionedLong);

        T VisitOptionedString(string key, OptionedString optionedString);

        T VisitOptionedStringList(string key, List<OptionedString> optionedStrings);
    }
}
