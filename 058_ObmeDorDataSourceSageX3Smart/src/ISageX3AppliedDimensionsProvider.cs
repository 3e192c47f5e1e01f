/*
 * Declares one asynchronous, cancellable read of a configured data source's Sage X3 dimensions,
 * returned as SageX3Dimension values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;


namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// What SageX3ExistingDimensionsProvider offers its callers (written from it).
    /// </summary>
    public interface ISageX3AppliedDimensionsProvider
    {
        /// <summary>
        /// ISageX3ExistingDimensionsProvider and ISageX3SelectedDimensionsProvider declare this
        /// same signature, but neither of them derives from this interface.
        /// </summary>
        Task<IEnumerable<SageX3Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
