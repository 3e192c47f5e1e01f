/*
 * Turns each core data source setting into a transfer object of the data source API by double
 * dispatch. A setting's Accept calls the Visit overload for its own kind, and that overload copies
 * the key and value into the one DTO property meant for that kind. Captioned kinds become nested
 * OptionedString, OptionedCharacter or OptionedLong objects that hold both caption and value. The
 * visitor keeps no state, so the collection converter reuses one instance while the overrides
 * converter builds one per setting, with the same output.
 */
using System.Linq;
using Dto = Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Settings
{
    /// <summary>
    /// Because it implements the core visitor interface, every setting kind in that interface needs
    /// an overload here, and each overload must return a complete DataSourceSetting built from
    /// scratch.
    /// </summary>
    public class DataSourceSettingToDtoVisitor : IDataSourceSettingVisitor<Dto.DataSourceSetting>
    {
        /// <summary>
        /// Each overload sets Key plus exactly one payload property; here that is String. The DTO's
        /// other payload properties keep whatever its parameterless constructor gives them.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceStringSetting stringSetting ) => new()
                                                                                        {
                                                                                            Key = stringSetting.Key,
                                                                                            String = stringSetting.Value
                                                                                        };

        /// <summary>
        /// Passwords go into their own Password property rather than String. That is what lets
        /// FromSerializationModel rebuild a DataSourcePasswordSetting instead of a plain string
        /// setting. The value is copied as given, with no masking or transformation.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourcePasswordSetting passwordSetting ) => new()
                                                                                             {
                                                                                                 Key = passwordSetting.Key,
                                                                                                 Password = passwordSetting.Value
                                                                                             };

        /// <summary>
        /// The char is copied into Character unchanged, including a '\0' value, since the core
        /// setting accepts any char.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceCharacterSetting characterSetting ) => new()
                                                                                              {
                                                                                                  Key = characterSetting.Key,
                                                                                                  Character = characterSetting.Value
                                                                                              };

        /// <summary>
        /// The bool goes into Boolean; false is a real value here, not an absent one.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceBooleanSetting booleanSetting ) => new()
                                                                                          {
                                                                                              Key = booleanSetting.Key,
                                                                                              Boolean = booleanSetting.Value
                                                                                          };

        /// <summary>
        /// The file setting's string goes to File, kept apart from String. This way the kind
        /// survives a round trip through the DTO and comes back as a DataSourceFileSetting.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceFileSetting fileSetting ) => new()
                                                                                    {
                                                                                        Key = fileSetting.Key,
                                                                                        File = fileSetting.Value
                                                                                    };

        /// <summary>
        /// The long goes into Long as is, with negative values and zero copied like any other.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceLongSetting longSetting ) => new()
                                                                                    {
                                                                                        Key = longSetting.Key,
                                                                                        Long = longSetting.Value
                                                                                    };

        /// <summary>
        /// The DateTime struct is copied whole into DateTime, its Kind included, with no conversion
        /// between local and universal time.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceDateTimeSetting dateTimeSetting ) => new()
                                                                                            {
                                                                                                Key = dateTimeSetting.Key,
                                                                                                DateTime = dateTimeSetting.Value
                                                                                            };

        /// <summary>
        /// An enum setting reuses the OptionedString DTO but puts it in Enum, not OptionedString.
        /// The property alone tells the two kinds apart on the way back. For example, caption
        /// "Comma" with value "," becomes Enum = { Caption = "Comma", Value = "," }.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceEnumSetting enumSetting ) => new()
                                                                                    {
                                                                                        Key = enumSetting.Key,
                                                                                        Enum = new Dto.OptionedString
                                                                                               {
                                                                                                   Caption = enumSetting.Caption,
                                                                                                   Value = enumSetting.Value
                                                                                               }
                                                                                    };

        /// <summary>
        /// ToList copies the setting's IReadOnlyList into a new List. Changes to the DTO's list
        /// therefore never reach the setting, though the string instances are shared. An empty list
        /// becomes an empty List.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceStringListSetting stringListSetting ) => new()
                                                                                                {
                                                                                                    Key = stringListSetting.Key,
                                                                                                    StringList = stringListSetting.Value.ToList()
                                                                                                };

        /// <summary>
        /// Caption and the char value travel together in a nested OptionedCharacter, so the
        /// receiving side gets both the shown text and the underlying character.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceOptionedCharacterSetting optionedCharacterSetting ) => new()
                                                                                                               {
                                                                                                                   Key = optionedCharacterSetting.Key,
                                                                                                                   OptionedCharacter = new Dto.OptionedCharacter
                                                                                                                                       {
                                                                                                                                           Caption = optionedCharacterSetting.Caption,
                                                                                                                                           Value = optionedCharacterSetting.Value
                                                                                                                                       }
                                                                                                               };

        /// <summary>
        /// Same pattern as the optioned character, with a nested OptionedLong carrying the caption
        /// and the long value.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceOptionedLongSetting optionedLongSetting ) => new()
                                                                                                   {
                                                                                                       Key = optionedLongSetting.Key,
                                                                                                       OptionedLong = new Dto.OptionedLong
                                                                                                                      {
                                                                                                                          Caption = optionedLongSetting.Caption,
                                                                                                                          Value = optionedLongSetting.Value
                                                                                                                      }
                                                                                                   };

        /// <summary>
        /// Uses the same nested DTO type as the enum overload, but stores it under OptionedString,
        /// so it is rebuilt as an optioned string setting rather than an enum.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceOptionedStringSetting optionedStringSetting ) => new()
                                                                                                        {
                                                                                                            Key = optionedStringSetting.Key,
                                                                                                            OptionedString = new Dto.OptionedString
                                                                                                                             {
                                                                                                                                 Caption = optionedStringSetting.Caption,
                                                                                                                                 Value = optionedStringSetting.Value
                                                                                                                             }
                                                                                                        };

        /// <summary>
        /// Each core entry becomes a new DTO OptionedString, in the same order. Two entries
        /// ("A","1") and ("B","2") give a two-element list with those captions and values, and an
        /// empty setting list gives an empty DTO list.
        /// </summary>
        public Dto.DataSourceSetting Visit( IDataSourceOptionedStringListSetting optionedStringListSetting ) => new()
                                                                                                                 {
                                                                                                                     Key = optionedStringListSetting.Key,
                                                                                                                     OptionedStringList = optionedStringListSetting.Value
                                                                                                                                                                   .Select( s => new Dto.OptionedString
                                                                                                                                                                                 {
                                                                                                                                                                                     Caption = s.Caption,
                                                                                                                                                                                     Value = s.Value
                                                                                                                                                                                 } )
                                                                                                                                                                   .ToList()
                                                                                                                 };
    }
}
