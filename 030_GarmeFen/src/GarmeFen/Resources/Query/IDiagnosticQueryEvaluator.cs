/*
 * Evaluates a user MDX query through a result-producing function, with a separate callback that
 * runs diagnostics.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Query
{
    public interface IDiagnosticQueryEvaluator
    {
        T Evaluate<T>(MdxQuery userQuery, ICubeConnectionInfo connection, System.Func<T> func, System.Action runDiagnostics);
    }
}
