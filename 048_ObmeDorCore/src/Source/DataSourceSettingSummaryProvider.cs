/*
 * Converts domain data source settings into their serialization model counterparts, one output per
 * input and in input order. A private visitor maps each setting kind to the matching serialization
 * type. It copies the key and value, and also the caption for the kinds that carry one. The class
 * is registered as a single instance exposed only as its interface; it keeps no fields, so one
 * shared instance serves all callers.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SerializationModel;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
namespace ObmeDor.Core.Source;

[SingleInstance(As = [typeof(IDataSourceSettingSummaryProvider)])]
public class DataSourceSettingSummaryProvider : IDataSourceSettingSummaryProvider
{
    public IReadOnlyList<ISDataSourceSetting> SummarizeSettings(IEnumerable<IDataSourceSetting> settings)
    {
        // ToList runs the conversion eagerly, so the result does not depend on the input sequence
        // being enumerated again.
        return settings.Select(ToSerializationModel).ToList();
    }

    private static ISDataSourceSetting ToSerializationModel(IDataSourceSetting setting)
    {
        // Accept double-dispatches to the Visit overload for the setting's concrete kind. A new
        // visitor per setting costs little because it has no fields.
        return setting.Accept(new DataSourceSettingToSerializationModelVisitor());
    }

    private class DataSourceSettingToSerializationModelVisitor : IDataSourceSettingVisitor<ISDataSourceSetting>
    {
        public ISDataSourceSetting Visit(IDataSourceStringSetting stringSetting)
        {
            return new SDataSourceStringSetting
            {
                Key = stringSetting.Key,
                Value = stringSetting.Value
            };
        }
        
        /// <summary>
        /// The password value is copied through unchanged, so the summary carries it like any other
        /// value.
        /// </summary>
        public ISDataSourceSetting Visit(IDataSourcePasswordSetting passwordSetting)
        {
            return new SDataSourcePasswordSetting
            {
                Key = passwordSetting.Key,
                Value = passwordSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceCharacterSetting characterSetting)
        {
            return new SDataSourceCharacterSetting
            {
                Key = characterSetting.Key,
                Value = characterSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceBooleanSetting booleanSetting)
        {
            return new SDataSourceBooleanSetting
            {
                Key = booleanSetting.Key,
                Value = booleanSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceFileSetting fileSetting)
        {
            return new SDataSourceFileSetting
            {
                Key = fileSetting.Key,
                Value = fileSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceLongSetting longSetting)
        {
            return new SDataSourceLongSetting
            {
                Key = longSetting.Key,
                Value = longSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceDateTimeSetting dateTimeSetting)
        {
            return new SDataSourceDateTimeSetting
            {
                Key = dateTimeSetting.Key,
                Value = dateTimeSetting.Value
            };
        }
        
        /// <summary>
        /// Enum settings also carry their caption, whereas string, password, character, boolean,
        /// file, long and date-time settings carry only a key and a value.
        /// </summary>
        public ISDataSourceSetting Visit(IDataSourceEnumSetting enumSetting)
        {
            return new SDataSourceEnumSetting
            {
                Key = enumSetting.Key,
                Caption = enumSetting.Caption,
                Value = enumSetting.Value
            };
        }
        
        /// <summary>
        /// ToList copies the strings into a new list, so later changes to the source sequence do
        /// not reach the model.
        /// </summary>
        public ISDataSourceSetting Visit(IDataSourceStringListSetting stringListSetting)
        {
            return new SDataSourceStringListSetting
            {
                Key = stringListSetting.Key,
                Value = stringListSetting.Value.ToList()
            };
        }
        
        /// <summary>
        /// Optioned scalar settings keep their caption alongside the value.
        /// </summary>
        public ISDataSourceSetting Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting)
        {
            return new SDataSourceOptionedCharacterSetting
            {
                Key = optionedCharacterSetting.Key,
                Caption = optionedCharacterSetting.Caption,
                Value = optionedCharacterSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceOptionedLongSetting optionedLongSetting)
        {
            return new SDataSourceOptionedLongSetting
            {
                Key = optionedLongSetting.Key,
                Caption = optionedLongSetting.Caption,
                Value = optionedLongSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceOptionedStringSetting optionedStringSetting)
        {
            return new SDataSourceOptionedStringSetting
            {
                Key = optionedStringSetting.Key,
                Caption = optionedStringSetting.Caption,
                Value = optionedStringSetting.Value
            };
        }
        
        public ISDataSourceSetting Visit(IDataSourceOptionedStringListSetting optionedStringListSetting)
        {
            // No top-level caption is set here. Instead each option becomes an SOptionedString
            // with its caption and value, and the new list is cast to the read-only list type the
            // model expects.
            return new SDataSourceOptionedStringListSetting
            {
                Key = optionedStringListSetting.Key,
                Value = (IReadOnlyList<SOptionedString>)optionedStringListSetting.Value
                    .Select(s => new SOptionedString { Caption = s.Caption, Value = s.Value }).ToList()
            };
        }
    }
}
