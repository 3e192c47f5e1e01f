/*
 * Converts the summary of a from-warehouse query loader's refresh-schema setting, a SQL statement
 * plus its tokens, to and from SSqlStatementSettingSummary. The statement string is assigned
 * directly, and the tokens are copied into a new collection in each direction.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = [typeof(ISqlStatementSettingSummaryConverter)])]
public class SqlStatementSettingSummaryConverter : ReferenceTypeConverter<FromWarehouseQueryLoaderRefreshSchemaSettingSummary,
                                                     SerializationModel.SSqlStatementSettingSummary>,
                                                 ISqlStatementSettingSummaryConverter
{
    protected override SerializationModel.SSqlStatementSettingSummary ToSerializationModelWhenNotNull(
        FromWarehouseQueryLoaderRefreshSchemaSettingSummary domainModel)
    {
        // The spread builds a new collection from domainModel.Tokens, so adding or removing tokens
        // in one list afterwards does not affect the other.
        return new SerializationModel.SSqlStatementSettingSummary
               {
                   Tokens = [.. domainModel.Tokens],
                   Statement = domainModel.Statement
               };
    }

    protected override FromWarehouseQueryLoaderRefreshSchemaSettingSummary ToDomainModelWhenNotNull(
        SerializationModel.SSqlStatementSettingSummary serializationModel)
    {
        // Named arguments bind statement and tokens to their parameters, and the tokens are again
        // copied into a fresh collection.
        return new FromWarehouseQueryLoaderRefreshSchemaSettingSummary(statement: serializationModel.Statement, tokens: [.. serializationModel.Tokens]);
    }
}
