/*
 * Asynchronously imports a solution using an upgrade import context.
 */
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionImport
    {
        Task Import(SolutionUpgradeImportContext solutionUpgradeContext);
    }
}
