/*
 * Checks the DTOs that carry data source settings between processes. A DataSourceSettingCollection
 * must survive a Newtonsoft JSON round trip with each setting keeping its kind. Accept must
 * dispatch each setting to the visitor method for the one value it holds. A setting with no value
 * must throw InvalidOperationException naming its key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.DataSource.Api.Common.Dto;
using Xunit;

namespace Pelvazo.DataSource.Api.Common.Tests
{
    public class DataSourceSettingTests
    {
        /// <summary>
        /// Renders each setting as key, kind tag and value, so one string comparison checks both
        /// which Visit method ran and the value it received.
        /// </summary>
        private class KindVisitor : IDataSourceSettingVisitor<string>
        {
            public string VisitString(string key, string stringValue) => $"{key}:string:{stringValue}";
            public string VisitPassword(string key, string password) => $"{key}:password:{password}";
            public string VisitCharacter(string key, char characterValue) => $"{key}:char:{characterValue}";
            public string VisitBoolean(string key, bool booleanValue) => $"{key}:bool:{booleanValue}";
            public string VisitFile(string key, string file) => $"{key}:file:{file}";
            public string VisitLong(string key, long longValue) => $"{key}:long:{longValue}";
            /// <summary>
            /// Only the date part is rendered, so a time or kind change in the round trip does not
            /// affect the check.
            /// </summary>
            public string VisitDateTime(string key, DateTime dateTimeValue) => $"{key}:date:{dateTimeValue:yyyy-MM-dd}";
            public string VisitEnum(string key, OptionedString enumValue) => $"{key}:enum:{enumValue.Value}";
            public string VisitStringList(string key, List<string> stringList) => $"{key}:strings:{string.Join(",", stringList)}";
            public string VisitOptionedCharacter(string key, OptionedCharacter optionedCharacter) => $"{key}:ochar:{optionedCharacter.Value}";
            public string VisitOptionedLong(string key, OptionedLong optionedLong) => $"{key}:olong:{optionedLong.Value}";
            public string VisitOptionedString(string key, OptionedString optionedString) => $"{key}:ostring:{optionedString.Value}";
            /// <summary>
            /// Only the count is rendered for optioned string lists.
            /// </summary>
            public string VisitOptionedStringList(string key, List<OptionedString> optionedStrings) => $"{key}:ostrings:{optionedStrings.Count}";
        }

        [Fact]
        public void Settings_sent_to_the_data_source_process_arrive_as_the_same_kinds()
        {
            // Includes false, 0 and an empty list, so the round trip must keep a setting's kind
            // even when its value is a default.
            var sent = new DataSourceSettingCollection
            {
                Version = "2.1",
                Settings =
                {
                    new() { Key = "Server", String = "sql01" },
                    new() { Key = "Secret", Password = "pw" },
                    new() { Key = "UseSsl", Boolean = false },
                    new() { Key = "Port", Long = 0 },
                    new() { Key = "Mode", Enum = new OptionedString { Caption = "Cloud", Value = "cloud" } },
                    new() { Key = "Separator", OptionedCharacter = new OptionedCharacter { Caption = "Comma", Value = ',' } },
                    new() { Key = "Companies", StringList = new List<string>() },
                    new() { Key = "Since", DateTime = new DateTime(2026, 1, 31) },
                },
            };

            // Serialize and deserialize with default settings, as the collection would travel
            // between processes as JSON.
            var received = JsonConvert.DeserializeObject<DataSourceSettingCollection>(JsonConvert.SerializeObject(sent));

            Assert.Equal("2.1", received.Version);
            // Order follows the Settings list; Enum arrives through VisitEnum showing its Value,
            // and OptionedCharacter shows its character rather than its caption.
            Assert.Equal(
                new[] { "Server:string:sql01", "Secret:password:pw", "UseSsl:bool:False", "Port:long:0", "Mode:enum:cloud", "Separator:ochar:,", "Companies:strings:", "Since:date:2026-01-31" },
                received.Settings.Select(s => s.Accept(new KindVisitor())));
        }

        [Fact]
        public void A_setting_without_a_value_is_rejected()
        {
            // Only Key is set, so Accept has no value to dispatch on.
            var error = Assert.Throws<InvalidOperationException>(() => new DataSourceSetting { Key = "Server" }.Accept(new KindVisitor()));

            Assert.Contains("Server", error.Message);
        }
    }
}
