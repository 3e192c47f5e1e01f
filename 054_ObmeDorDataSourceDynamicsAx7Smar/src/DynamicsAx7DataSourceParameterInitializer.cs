/*
 * Provides the Dynamics AX 7 package's parameter initializer, registered once per lifetime scope
 * as IDataSourceParameterInitializer. It adds no logic of its own and hands every initialization
 * to the shared AX 6/7 currency conversion initializer.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion;

#nullable enable
namespace ObmeDor.DataSource.DynamicsAx7.Smart
{
    [InstancePerLifetimeScope(As = [typeof (IDataSourceParameterInitializer)])]
    public class DynamicsAx7DataSourceParameterInitializer : IDataSourceParameterInitializer
    {
        private readonly DynamicsAx6And7CurrencyConversionParameterInitializer _currencyConversionInitializer;

        public DynamicsAx7DataSourceParameterInitializer(DynamicsAx6And7CurrencyConversionParameterInitializer currencyConversionInitializer)
        {
            this._currencyConversionInitializer = currencyConversionInitializer;
        }

        public DataSourcePackageId AppliesTo
        {
            get
            {
                return DynamicsAxPackages.DynamicsAx7PackageId;
            }
        }

        public async Task InitializeParameters(CancellationToken cancellationToken)
        {
            // The first argument is always the fixed literal "N/A". The token is passed straight
            // through, and awaiting the call lets its exceptions and cancellation reach the
            // caller.
            await this._currencyConversionInitializer.InitializeParameters("N/A", cancellationToken);
        }
    }
}
