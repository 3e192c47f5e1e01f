using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// The financial dimensions a Sage X3 source reports, the links from other tables to them, and dropping them so the next read asks the source again.
    /// </summary>
    public interface ISageX3Dimensions
    {
        Task<IReadOnlyList<SageX3Dimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);

        Task<IReadOnlyList<TableLink>> DimensionTableLinks(IConfiguredDataSource dataSource, CancellationToken cancellationToken);

        void RefreshFinancialDimensions(IConfiguredDataSource dataSource);
    }
}
