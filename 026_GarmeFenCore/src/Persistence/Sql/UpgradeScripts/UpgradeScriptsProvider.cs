/*
 * Supplies DbUp with the upgrade scripts embedded in this assembly: resources under this class's
 * namespace that end in .sql, in any case, are loaded as scripts and sorted by resource name, so
 * naming sets their run order.
 */
using System.Collections.Generic;
using System.Linq;
using DbUp.Engine;
using DbUp.Engine.Transactions;

namespace GarmeFen.Core.Persistence.Sql.UpgradeScripts;

class UpgradeScriptsProvider : IScriptProvider
{
    public IEnumerable<SqlScript> GetScripts(IConnectionManager connectionManager)
    {
        var myType = GetType();

        var scripts = myType.Assembly.GetManifestResourceNames()
            .Where(n =>
                n.StartsWith(myType.Namespace + ".")
                && n.EndsWith(".sql", System.StringComparison.OrdinalIgnoreCase)
            )
            .Select(n => SqlScript.FromStream(n, myType.Assembly.GetManifestResourceStream(n)))
            .OrderBy(sqlScript => sqlScript.Name)
            .ToList();

        return scripts;
    }
}
