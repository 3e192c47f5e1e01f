/*
 * Turns stored statement state into a hydrated statement, building its pipeline tokens with the
 * given factory.
 */
namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptSqlStatementHydrater
{
    IProcessScriptSqlStatement Hydrate(
        IProcessScriptSqlStatementState state,
        IPipelineReferenceFactory pipelineReferenceFactory);
}
