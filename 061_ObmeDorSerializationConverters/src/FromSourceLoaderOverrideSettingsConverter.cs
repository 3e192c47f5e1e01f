/*
 * Converts loader override settings, a per-column map of update options, to and from a serialized
 * list of SLoaderOverride entries. Only the option values pass through the injected
 * ILoaderColumnUpdateOptionsConverter, and the column keys are copied unchanged in both
 * directions.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    using System.Linq;

    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to from source loader override settings.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFromSourceLoaderOverrideSettingsConverter) })]
    public class FromSourceLoaderOverrideSettingsConverter : ReferenceTypeConverter<FromSourceLoaderOverrideSettings, SFromSourceLoaderOverrideSettings>, IFromSourceLoaderOverrideSettingsConverter
    {
        private readonly ILoaderColumnUpdateOptionsConverter _columnUpdateOptionsConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FromSourceLoaderOverrideSettingsConverter"/> class.
        /// </summary>
        /// <param name="columnUpdateOptionsConverter">The column update options converter.</param>
        public FromSourceLoaderOverrideSettingsConverter(ILoaderColumnUpdateOptionsConverter columnUpdateOptionsConverter)
        {
            _columnUpdateOptionsConverter = columnUpdateOptionsConverter;
        }

        /// <inheritdoc />
        protected override SFromSourceLoaderOverrideSettings ToSerializationModelWhenNotNull(FromSourceLoaderOverrideSettings domainModel)
        {
            // Each dictionary entry becomes one SLoaderOverride holding its key and converted
            // options, in the order the dictionary enumerates. An empty map gives an empty list.
            return new SFromSourceLoaderOverrideSettings
                       {
                           Options = domainModel.Options.Select(o => new SLoaderOverride(o.Key, _columnUpdateOptionsConverter.ToSerializationModel(o.Value))).ToList()
                       };
        }

        /// <inheritdoc />
        protected override FromSourceLoaderOverrideSettings ToDomainModelWhenNotNull(SFromSourceLoaderOverrideSettings serializationModel)
        {
            // ToDictionary keys on ColumnId, so a serialized list holding the same ColumnId twice
            // throws an ArgumentException instead of keeping either entry.
            return new FromSourceLoaderOverrideSettings(serializationModel.Options.ToDictionary(o => o.ColumnId, o => _columnUpdateOptionsConverter.ToDomainModel(o.Options)));
        }
    }
}
