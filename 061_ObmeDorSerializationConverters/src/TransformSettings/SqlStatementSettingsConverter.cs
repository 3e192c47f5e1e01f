/*
 * Converts SQL statement step settings in both directions. They are split into a nested
 * SSqlExpression (statement text, pipeline reference tokens, changed flag) and sibling fields for
 * the output schema, validation status and message, and column options. Five injected converters
 * each handle one kind of nested value, while the statement text, message and flag are copied as
 * they are. Tokens and column options keep their order on the way out and back.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves a SQL step's statement (text, pipeline tokens, changed flag), its last detected schema, the validation
/// status and message, and the per-column update options as (column id, options) pairs in order.
/// </summary>
[SingleInstance(As = new[] { typeof(ISqlStatementSettingsConverter) })]
public class SqlStatementSettingsConverter : ReferenceTypeConverter<SqlStatementSettings, SSqlStatementSettings>, ISqlStatementSettingsConverter
{
    private readonly Core.IPersistedPipelineReferenceConverter pipelineReferenceConverter;
    private readonly IPipelineTableSchemaConverter pipelineTableSchemaConverter;
    private readonly ISqlExpressionStatusConverter sqlExpressionStatusConverter;
    private readonly IColumnIdConverter columnIdConverter;
    private readonly IColumnUpdateOptionsConverter columnUpdateOptionsConverter;

    public SqlStatementSettingsConverter(Core.IPersistedPipelineReferenceConverter pipelineReferenceConverter,
        IPipelineTableSchemaConverter pipelineTableSchemaConverter, ISqlExpressionStatusConverter sqlExpressionStatusConverter,
        IColumnIdConverter columnIdConverter, IColumnUpdateOptionsConverter columnUpdateOptionsConverter)
    {
        this.pipelineReferenceConverter = pipelineReferenceConverter;
        this.pipelineTableSchemaConverter = pipelineTableSchemaConverter;
        this.sqlExpressionStatusConverter = sqlExpressionStatusConverter;
        this.columnIdConverter = columnIdConverter;
        this.columnUpdateOptionsConverter = columnUpdateOptionsConverter;
    }

    // The cast is explicit, so a DetectedSchema of any other type throws InvalidCastException
    // while saving, and a null schema passes the cast as null. Tokens and column options are
    // materialized with ToList, so saving converts every entry immediately.
    protected override SSqlStatementSettings ToSerializationModelWhenNotNull(SqlStatementSettings domainModel) =>
        new()
        {
            SqlStatement = new SSqlExpression
            {
                Statement = domainModel.Statement,
                Tokens = domainModel.Tokens.Select(pipelineReferenceConverter.ToSerializationModel).ToList(),
                StatementHasChanged = domainModel.StatementHasChanged
            },
            // As the SQL step does with its input schema: the detected schema is the concrete PipelineTableSchema.
            OutputSchema = pipelineTableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.DetectedSchema),
            ExpressionStatus = sqlExpressionStatusConverter.ToSerializationModel(domainModel.ExpressionStatus),
            ValidationMessage = domainModel.ValidationMessage,
            ColumnOptions = domainModel.ColumnSettings.Select(s => new SColumnUpdateOptionsMapping
            {
                ColumnId = columnIdConverter.ToSerializationModel(s.OutputColumnId),
                Options = columnUpdateOptionsConverter.ToSerializationModel(s.ColumnUpdateOptions)
            }).ToList()
        };

    // Reads three fields of SqlStatement, so a missing SqlStatement fails with
    // NullReferenceException. The saved OutputSchema comes back in third position, where saving
    // took it from DetectedSchema. Tokens are listed eagerly, column options stay a deferred
    // sequence, and each SqlColumnSettings takes options before the column id. StatementHasChanged
    // is passed last, although it was saved inside the expression.
    protected override SqlStatementSettings ToDomainModelWhenNotNull(SSqlStatementSettings serializationModel) =>
        new(serializationModel.SqlStatement.Statement,
            serializationModel.SqlStatement.Tokens.Select(pipelineReferenceConverter.ToDomainModel).ToList(),
            pipelineTableSchemaConverter.ToDomainModel(serializationModel.OutputSchema),
            sqlExpressionStatusConverter.ToDomainModel(serializationModel.ExpressionStatus),
            serializationModel.ValidationMessage,
            serializationModel.ColumnOptions.Select(m =>
                new SqlColumnSettings(columnUpdateOptionsConverter.ToDomainModel(m.Options), columnIdConverter.ToDomainModel(m.ColumnId))),
            serializationModel.SqlStatement.StatementHasChanged);
}
