using System;
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// One setting in transfer form: the key and exactly one value property set. Which property is
    /// set tells the kind, and Accept hands it to the matching Visit method.
    /// </summary>
    public class DataSourceSetting
    {
        public string Key { get; set; }

        public string String { get; set; }

        public string Password { get; set; }

        public char? Character { get; set; }

        public bool? Boolean { get; set; }

        public string File { get; set; }

        public long? Long { get; set; }

        public DateTime? DateTime { get; set; }

        public OptionedString Enum { get; set; }

        public List<string> StringList { get; set; }

        public OptionedCharacter OptionedCharacter { get; set; }

        public OptionedLong OptionedLong { get; set; }

        public OptionedString OptionedString { get; set; }

        public List<OptionedString> OptionedStringList { get; set; }

        /// <summary>
        /// Throws InvalidOperationException when no value property is set, since the kind is then
        /// unknown.
        /// </summary>
        public T Accept<T>(IDataSourceSettingVisitor<T> visitor)
        {
            if (String != null) return visitor.VisitString(Key, String);
            if (Password != null) return visitor.VisitPassword(Key, Password);
            if (Character.HasValue) return visitor.VisitCharacter(Key, Character.Value);
            if (Boolean.HasValue) return visitor.VisitBoolean(Key, Boolean.Value);
            if (File != null) return visitor.VisitFile(Key, File);
            if (Long.HasValue) return visitor.VisitLong(Key, Long.Value);
            if (DateTime.HasValue) return visitor.VisitDateTime(Key, DateTime.Value);
            if (Enum != null) return visitor.VisitEnum(Key, Enum);
            if (StringList != null) return visitor.VisitStringList(Key, StringList);
            if (OptionedCharacter != null) return visitor.VisitOptionedCharacter(Key, OptionedCharacter);
            if (OptionedLong != null) return visitor.VisitOptionedLong(Key, OptionedLong);
            if (OptionedString != null) return visitor.VisitOptionedString(Key, OptionedString);
            if (OptionedStringList != null) return visitor.VisitOptionedStringList(Key, OptionedStringList);

            throw new InvalidOperationException($"Data source setting '{Key}' has no value");
        }
    }
}
