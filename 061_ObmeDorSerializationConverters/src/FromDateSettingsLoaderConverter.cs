/*
 * Converts the state of a loader built on date settings to and from SFromDateSettingsLoader. Each
 * nested part goes to its own injected converter: date settings, step data info, override
 * settings, global date filter settings, and column references for the primary key and the
 * additional keys. The two incremental load types are converted with ConvertByName. The domain
 * state is built with named arguments, and several names differ between the two sides.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Text;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFromDateSettingsLoaderConverter) })]
    public class FromDateSettingsLoaderConverter : ReferenceTypeConverter<IFromDateSettingsLoaderState, SFromDateSettingsLoader>, IFromDateSettingsLoaderConverter
    {
        private IStepDataInfoConverter _stepDataInfoConverter;
        private IFromSourceLoaderOverrideSettingsConverter _overrideSettingsConverter;
        private IDateSettingsConverter _dateSettingsConverter;
        // Used when serializing, to write SourceSchema.
        private IPipelineTableSchemaConverter _schemaConverter;
        private IGlobalDateFilterSettingsConverter _globalDateFilterSettingsConverter;
        private ILocalColumnReferenceConverter _localColumnReferenceConverter;

        // All six converters are injected and stored once; the instance is shared, and these
        // fields are not reassigned after construction.
        public FromDateSettingsLoaderConverter(
            IStepDataInfoConverter stepDataInfoConverter,
            IFromSourceLoaderOverrideSettingsConverter overrideSettingsConverter,
            IDateSettingsConverter dateSettingsConverter,
            IPipelineTableSchemaConverter schemaConverter,
            IGlobalDateFilterSettingsConverter globalDateFilterSettingsConverter,
            ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            _stepDataInfoConverter = stepDataInfoConverter;
            _overrideSettingsConverter = overrideSettingsConverter;
            _dateSettingsConverter = dateSettingsConverter;
            _schemaConverter = schemaConverter;
            _globalDateFilterSettingsConverter = globalDateFilterSettingsConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
        }

        // Named arguments map serialization names onto constructor names: AdditionalKeyReferences
        // becomes keys, PrimaryKeyColumnReference becomes primaryKeyColumn, and
        // GlobalDateFilterSettings becomes globalFilterSettings. The keys are a deferred Select,
        // converted when FromDateSettingsLoaderState enumerates them. A null
        // AdditionalKeyReferences makes Select throw ArgumentNullException.
        protected override IFromDateSettingsLoaderState ToDomainModelWhenNotNull(SFromDateSettingsLoader serializationModel)
        {
            return new FromDateSettingsLoaderState(
                dateSettings: _dateSettingsConverter.ToDomainModel(serializationModel.DateSettings),
                dataInfo: _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                overrideSettings: _overrideSettingsConverter.ToDomainModel(serializationModel.OverrideSettings),
                keys: serializationModel.AdditionalKeyReferences.Select(k => _localColumnReferenceConverter.ToDomainModel(k)),
                primaryKeyColumn: _localColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference),
                defaultIncrementalType: serializationModel.DefaultIncrementalType.ConvertByName<IncrementalLoadType>(),
                quickIncrementalType: serializationModel.QuickIncrementalType.ConvertByName<IncrementalLoadType>(),
                globalFilterSettings: _globalDateFilterSettingsConverter.ToDomainModel(serializationModel.GlobalDateFilterSettings));
        }

        // Reads AdditionalKeyColumnReferences from the domain state and stores them as
        // AdditionalKeyReferences, converted and copied into a List at once.
        // DefaultIncrementalType and QuickIncrementalType are each converted by ConvertByName into
        // SIncrementalLoadType, and the source schema is written through the schema converter.
        protected override SFromDateSettingsLoader ToSerializationModelWhenNotNull(IFromDateSettingsLoaderState domainModel)
        {
            return new SFromDateSettingsLoader()
            {
                DateSettings = _dateSettingsConverter.ToSerializationModel(domainModel.DateSettings),
                DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                OverrideSettings = _overrideSettingsConverter.ToSerializationModel(domainModel.OverrideSettings),
                SourceSchema = _schemaConverter.ToSerializationModel(domainModel.SourceSchema),
                DefaultIncrementalType = domainModel.DefaultIncrementalType.ConvertByName<SIncrementalLoadType>(),
                QuickIncrementalType = domainModel.QuickIncrementalType.ConvertByName<SIncrementalLoadType>(),
                GlobalDateFilterSettings = _globalDateFilterSettingsConverter.ToSerializationModel(domainModel.GlobalDateFilterSettings),
                PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference),
                AdditionalKeyReferences = domainModel.AdditionalKeyColumnReferences.Select(k => _localColumnReferenceConverter.ToSerializationModel(k)).ToList(),
            };
        }
    }
}
