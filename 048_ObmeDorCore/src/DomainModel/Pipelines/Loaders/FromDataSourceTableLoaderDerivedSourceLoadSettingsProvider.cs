/*
 * Collects derived source load settings for a table loader by checking its data source first, then
 * asking the per-supplier provider once for each virtual data supplier. The result pairs a
 * validity flag with the settings list. An invalid data source returns false with an empty list,
 * and the supplier provider is never consulted.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The source load settings of every virtual data supplier of a table loader (the newer form of
/// <see cref="FromDataSourceTableLoaderDerivedIncrementalSettingsProvider"/>). An unresolvable data source makes the
/// whole loader invalid, with no per-supplier results.
/// </summary>
[SingleInstance(As = new[] { typeof(IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider) })]
public class FromDataSourceTableLoaderDerivedSourceLoadSettingsProvider : IFromDataSourceTableLoaderDerivedSourceLoadSettingsProvider
{
    private readonly IDataSupplierDerivedSourceLoadSettingsProvider _dataSupplierProvider;
    private readonly IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;

    public FromDataSourceTableLoaderDerivedSourceLoadSettingsProvider(IDataSupplierDerivedSourceLoadSettingsProvider dataSupplierProvider,
        IVirtualDataSuppliersProvider virtualDataSuppliersProvider)
    {
        _dataSupplierProvider = dataSupplierProvider;
        _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
    }

    public IFromDataSourceTableLoaderDerivedSourceLoadSettingsResult GetDerivedSourceLoadSettings(IFromDataSourceTableLoader loader)
    {
        if (!loader.DataSource.IsValid)
        {
            // An empty list rather than null, so Settings can always be enumerated.
            return new FromDataSourceTableLoaderDerivedSourceLoadSettingsResult(false, []);
        }
        // One result per virtual supplier, in the order GetVirtualDataSuppliers yields them;
        // ToList runs every lookup now, so three suppliers give three results at this call.
        return new FromDataSourceTableLoaderDerivedSourceLoadSettingsResult(true,
            _virtualDataSuppliersProvider.GetVirtualDataSuppliers(loader)
                .Select(ds => _dataSupplierProvider.GetDerivedSourceLoadSettings(loader, ds)).ToList());
    }
}

/// <summary>
/// Positional record; its generated equality compares the flag and the Settings list reference.
/// </summary>
public record FromDataSourceTableLoaderDerivedSourceLoadSettingsResult(bool IsDataSourceValid,
    IReadOnlyList<IDataSupplierDerivedSourceLoadSettingsResult> Settings) : IFromDataSourceTableLoaderDerivedSourceLoadSettingsResult;
