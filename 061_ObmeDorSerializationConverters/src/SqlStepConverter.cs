/*
 * Converts a SQL step's state between its domain object and the SSqlStep record. The statement
 * settings, input schema, data info and column notes go through converters held here. The
 * calculation, lookup, unmap and filter settings use converters handed to StepConverterBase.
 * Calculation and lookup settings are not stored as separate properties: on the way out they are
 * packed into StepOperationGroups, and on the way in they are read back from fixed positions in
 * that list, so the writing and reading sides must agree on order.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(ISqlStepConverter)])]
    public class SqlStepConverter : StepConverterBase<SqlStepState, SSqlStep>, ISqlStepConverter
    {
        private readonly ISqlStatementSettingsConverter sqlStatementSettingsConverter;
        private readonly IPipelineTableSchemaConverter pipelineTableSchemaConverter;
        private readonly IStepDataInfoConverter stepDataInfoConverter;
        private readonly IColumnNoteConverter columnNoteConverter;

        /// <summary>
        /// Four of the parameters are passed straight to the base class, which exposes them as
        /// protected fields; only the remaining four are stored by this class.
        /// </summary>
        public SqlStepConverter(ISqlStatementSettingsConverter sqlStatementSettingsConverter,
                                ICalculationTransformSettingsConverter calculationTransformSettingsConverter,
                                ILookupTransformSettingsConverter lookupTransformSettingsConverter,
                                IUnmapTransformSettingsConverter unmapTransformSettingsConverter,
                                IFilterSettingsConverter filterSettingsConverter,
                                IPipelineTableSchemaConverter pipelineTableSchemaConverter,
                                IStepDataInfoConverter stepDataInfoConverter,
                                IColumnNoteConverter columnNoteConverter)
            : base(calculationTransformSettingsConverter, lookupTransformSettingsConverter, unmapTransformSettingsConverter, filterSettingsConverter)
        {
            this.sqlStatementSettingsConverter = sqlStatementSettingsConverter;
            this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            this.stepDataInfoConverter = stepDataInfoConverter;
            this.columnNoteConverter = columnNoteConverter;
        }

        protected override SqlStepState ToDomainModelWhenNotNull(SSqlStep serializationModel)
        {
            // GetCalculationOperationGroup and GetLookupOperationGroup read positions 0 and 1 of
            // StepOperationGroups, so a record must hold at least two groups in
            // calculation-then-lookup order. The input schema is cast to
            // IMutablePipelineTableSchema, which throws InvalidCastException if the schema
            // converter returns a non-null object of another type.
            return new SqlStepState(
                id: serializationModel.Id,
                name: serializationModel.Name,
                sqlStatementSettings: sqlStatementSettingsConverter.ToDomainModel(serializationModel.SqlStatementSettings),
                calculationTransformSettings: CalculationTransformSettingsConverter.ToDomainModel(GetCalculationOperationGroup(serializationModel)),
                lookupTransformSettings: LookupTransformSettingsConverter.ToDomainModel(GetLookupOperationGroup(serializationModel)),
                unmapTransformSettings: UnmapTransformSettingsConverter.ToDomainModel(serializationModel.Unmap),
                filterSettings: FilterSettingsConverter.ToDomainModel(serializationModel.FilterSettings),
                inputSchema: (IMutablePipelineTableSchema)pipelineTableSchemaConverter.ToDomainModel(serializationModel.InputSchema),
                dataInfo: stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                columnNotes: columnNoteConverter.ToDomainModel(serializationModel.ColumnNotes)
            );
        }

        protected override SSqlStep ToSerializationModelWhenNotNull(SqlStepState domainModel)
        {
            var serializationModel = new SSqlStep();
            serializationModel.Id = domainModel.Id;
            serializationModel.Name = domainModel.Name;
            serializationModel.SqlStatementSettings = sqlStatementSettingsConverter.ToSerializationModel(domainModel.SqlStatementSettings);
            serializationModel.StepOperationGroups = CreateOperationGroups(domainModel);
            serializationModel.Unmap = UnmapTransformSettingsConverter.ToSerializationModel(domainModel.UnmapTransformSettings);
            serializationModel.FilterSettings = FilterSettingsConverter.ToSerializationModel(domainModel.FilterSettings);
            // The explicit cast to PipelineTableSchema throws InvalidCastException for any other
            // non-null implementation of the input schema.
            serializationModel.InputSchema = pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.InputSchema);
            serializationModel.DataInfo = stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo);
            serializationModel.ColumnNotes = columnNoteConverter.ToSerializationModel(domainModel.ColumnNotes);
            return serializationModel;
        }
    }
}
