/*
 * Turns data source settings that carry a system-parameter definition into SystemParameter
 * objects. GetParameters keeps only the metadata entries that have a SystemParameterSetting and
 * matches them by key against the supplied setting values. For each match it renders the setting's
 * value to a string with the nested value visitor, and it maps the declared source data type to a
 * modeller DataType with the nested converter. Both visitors are built fresh on each call. Only
 * the injected splitter is shared, and it is used to join list-valued settings into one string.
 */
using System.Globalization;
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Metadata.Model;
using SourceDataTypes = Pelvazo.DataSource.Api.Metadata.Model.DataTypes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata
{
    /// <summary>
    /// Registered as one shared instance. It keeps no per-call state, only the splitter reference.
    /// </summary>
    [SingleInstance(As = new [] { typeof(IDataSourceSettingsSystemParameterProvider) })]
    public class DataSourceSettingsSystemParameterProvider : IDataSourceSettingsSystemParameterProvider
    {
        readonly IInClauseExpressionValueSplitter inClauseExpressionValueSplitter;

        public DataSourceSettingsSystemParameterProvider(IInClauseExpressionValueSplitter inClauseExpressionValueSplitter)
        {
            this.inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
        }

        public IEnumerable<SystemParameter> GetParameters(IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions, IDataSourceSettingCollection settingValues)
        {
            // ToArray runs the filter now, at call time, rather than when the returned query is
            // enumerated.
            var systemParameterSettings = settingsMetadataDefinitions.AllSettingsMetadata.Where(s => s.SystemParameterSetting != null).ToArray();
            var settingValueToStringVisitor = new DataSourceSettingValueToStringVisitor(inClauseExpressionValueSplitter);
            var dataTypeConverter = new ModellerDataTypeConverter();
            
            // The query is lazy, so the join and both conversions run only when the caller
            // enumerates the result, and again on each enumeration. A metadata entry with no
            // setting value of the same key produces no parameter. If a key occurs more than once
            // on either side, every pairing produces a parameter.
            return from metadata in systemParameterSettings
                join setting in settingValues.Settings on metadata.Key equals setting.Key
                select CreateSystemParameter(metadata.SystemParameterSetting, setting.Accept(settingValueToStringVisitor), dataTypeConverter);
        }

        // Name, list flag, description and settings key are copied from the definition as they
        // are. Only the data type is converted.
        static SystemParameter CreateSystemParameter(ISystemParameterSetting settings, string parameterValue, ModellerDataTypeConverter dataTypeConverter)
        {
            
            return new SystemParameter(
                key: settings.Name,
                dataType: settings.DataType.Accept(dataTypeConverter),
                value: parameterValue,
                isList: settings.IsList,
                description: settings.Description,
                settingsKey: settings.SettingsKey
            );
        }
        
        // Renders each setting kind to the text stored as the parameter value. Scalars use
        // ToString. Date-times use the invariant culture, so the text does not vary with the
        // current culture. Both list kinds are joined into a single string by the splitter.
        class DataSourceSettingValueToStringVisitor : IDataSourceSettingVisitor<string>
        {
            readonly IInClauseExpressionValueSplitter inClauseExpressionValueSplitter;

            public DataSourceSettingValueToStringVisitor(IInClauseExpressionValueSplitter inClauseExpressionValueSplitter)
            {
                this.inClauseExpressionValueSplitter = inClauseExpressionValueSplitter;
            }

            public string Visit(IDataSourceStringSetting stringSetting) => stringSetting.Value;
            public string Visit(IDataSourcePasswordSetting passwordSetting) => passwordSetting.Value;
            public string Visit(IDataSourceCharacterSetting characterSetting) => characterSetting.Value.ToString();
            public string Visit(IDataSourceBooleanSetting booleanSetting) => booleanSetting.Value.ToString();
            public string Visit(IDataSourceFileSetting fileSetting) => fileSetting.Value;
            public string Visit(IDataSourceLongSetting longSetting) => longSetting.Value.ToString();
            public string Visit(IDataSourceDateTimeSetting dateTimeSetting) => dateTimeSetting.Value.ToString(CultureInfo.InvariantCulture);
            public string Visit(IDataSourceEnumSetting enumSetting) => enumSetting.Value;
            public string Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting) => optionedCharacterSetting.Value.ToString();
            public string Visit(IDataSourceOptionedLongSetting optionedLongSetting) => optionedLongSetting.Value.ToString();
            public string Visit(IDataSourceOptionedStringSetting optionedStringSetting) => optionedStringSetting.Value;
            public string Visit(IDataSourceStringListSetting stringListSetting) => inClauseExpressionValueSplitter.JoinExpressionValues(stringListSetting.Value);
            /// <summary>
            /// For optioned string lists, only each option's Value is joined; nothing else about
            /// the option is kept.
            /// </summary>
            public string Visit(IDataSourceOptionedStringListSetting optionedStringListSetting) => inClauseExpressionValueSplitter.JoinExpressionValues(optionedStringListSetting.Value.Select(s => s.Value));
        }
        
        // Maps source data types onto modeller types. Integer and Long both become IntegerDataType
        // and Decimal becomes NumericDataType. String and binary keep their declared length.
        class ModellerDataTypeConverter : SourceDataTypes.ISourceDataTypeVisitor<DataType>
        {
            public DataType Visit(SourceDataTypes.IntegerDataType dataType) => new IntegerDataType();
            public DataType Visit(SourceDataTypes.LongDataType dataType) => new IntegerDataType();
            public DataType Visit(SourceDataTypes.StringDataType dataType) => new StringDataType(dataType.Length);
            public DataType Visit(SourceDataTypes.DateTimeDataType dataType) => dataType.TimeZoneId == null ? new DateTimeDataType(null) : new DateTimeDataType(dataType.TimeZoneId);
            public DataType Visit(SourceDataTypes.DecimalDataType dataType) => new NumericDataType();
            public DataType Visit(SourceDataTypes.BinaryDataType dataType) => new BinaryDataType(dataType.Length);
            public DataType Visit(SourceDataTypes.BooleanDataType dataType) => new BooleanDataType();
            public DataType Visit(SourceDataTypes.DateDataType dataType) => new DateDataType();
        }
    }
}
