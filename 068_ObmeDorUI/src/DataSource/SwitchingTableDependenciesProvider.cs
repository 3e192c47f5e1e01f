/*
 * Finds the tables a given table depends on by delegating to the first registered dependencies
 * provider whose AppliesTo contains the data source's package id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.UICore;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(ITableDependenciesProvider)})]
    public class SwitchingTableDependenciesProvider : ITableDependenciesProvider
    {
        private readonly IReadOnlyList<IDataSourceTableDependenciesProvider> _dependenciesProviders;

        public SwitchingTableDependenciesProvider(
            IEnumerable<IDataSourceTableDependenciesProvider> dependenciesProviders)
        {
            // The injected providers are copied once, so the lookup order is fixed at
            // construction.
            _dependenciesProviders = dependenciesProviders.ToArray();
        }
        public async Task<IReadOnlyList<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId>> Get(IConfiguredDataSource dataSource,
            Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId,
            CancellationToken cancellationToken)
        {
            // If several providers list the same package id, only the first in that order is used.
            var provider = _dependenciesProviders.FirstOrDefault(p =>
                p.AppliesTo.Contains(dataSource.PackageId));
            if (provider != null)
            {
                return await provider.Get(dataSource, tableId, cancellationToken).ConfigureAwait(false);
            }

            // When no provider matches, the result is an empty list rather than null.
            return Array.Empty<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId>();
        }
    }
}
