/*
 * Turns a process script into a sequence of SQL modification statements, with the given table id
 * generator and parameter provider.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptSqlConverter
{
    IEnumerable<IModifySql> CreateSqlFromScript(
        IProcessScript script,
        ITableIdGenerator tableIdGenerator,
        IParameterProvider parameterProvider
    );
}
