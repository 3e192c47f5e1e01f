/*
 * Converts a pipeline name, which pairs a localizable display string with a database name, between
 * domain and serialization form. The two names go through injected converters, and the
 * ShouldUseDisplayForDatabase flag is copied unchanged in both directions.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] {typeof(IPipelineNameConverter)})]
    public class PipelineNameConverter : ReferenceTypeConverter<IPipelineName, SPipelineName>, IPipelineNameConverter
    {
        public PipelineNameConverter(IDatabaseNameConverter databaseNameConverter, ILocalizableStringConverter localizableStringConverter)
        {
            _databaseNameConverter = databaseNameConverter;
            _localizableStringConverter = localizableStringConverter;
        }
        protected override SPipelineName ToSerializationModelWhenNotNull(IPipelineName domainModel)
        {
            return new SPipelineName
            {
                Display = _localizableStringConverter.ToSerializationModel(domainModel.Display),
                Database = _databaseNameConverter.ToSerializationModel(domainModel.Database),
                ShouldUseDisplayForDatabase = domainModel.ShouldUseDisplayForDatabase
            };
        }

        protected override IPipelineName ToDomainModelWhenNotNull(SPipelineName serializationModel)
        {
            // PipelineName takes display, database and the flag in that order, matching the three
            // fields the writer fills, so a round trip keeps every value. Both names pass through
            // their own converter, so the stored forms depend on those converters.
            return new PipelineName(
                _localizableStringConverter.ToDomainModel(serializationModel.Display),
                _databaseNameConverter.ToDomainModel(serializationModel.Database),
                serializationModel.ShouldUseDisplayForDatabase);
        }

        private IDatabaseNameConverter _databaseNameConverter;
        private ILocalizableStringConverter _localizableStringConverter;
    }
}
