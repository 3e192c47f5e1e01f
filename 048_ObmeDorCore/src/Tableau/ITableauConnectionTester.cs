/*
 * Tests asynchronously whether a connection to Tableau can be made.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Tableau;

public interface ITableauConnectionTester
{
    Task<bool> Test(CancellationToken cancellationToken);
}
