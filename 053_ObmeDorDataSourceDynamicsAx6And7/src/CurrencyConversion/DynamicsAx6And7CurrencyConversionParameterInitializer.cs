/*
 * Seeds three string user parameters of a data source from the currency settings read from AX:
 * RateType, PivotCurrency and ReportingCurrency. InitializeParameters fetches the currency
 * information once through the provider and fills in defaults for missing values. It then writes
 * each parameter through ParameterInitializer, creating any that are absent. A global switch can
 * turn the whole step off.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CurrencyConversion;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.CurrencyConversion
{
    [InstancePerLifetimeScope]
    public class DynamicsAx6And7CurrencyConversionParameterInitializer
    {
        private readonly ParameterInitializer parameterInitializer;
        private readonly IConfiguredDataSource dataSource;
        private readonly ICurrencyInformationProvider currencyInformationProvider;

        public DynamicsAx6And7CurrencyConversionParameterInitializer(ParameterInitializer parameterInitializer,
            IConfiguredDataSource dataSource, ICurrencyInformationProvider currencyInformationProvider)
        {
            this.parameterInitializer = parameterInitializer;
            this.dataSource = dataSource;
            this.currencyInformationProvider = currencyInformationProvider;
        }

        /// <summary>
        /// When AX reports no currency, fallback is used for both currency parameters. For example,
        /// a null Currency with fallback "EUR" sets PivotCurrency and ReportingCurrency to "EUR". A
        /// null RateType becomes "Default".
        /// </summary>
        public async Task InitializeParameters(string fallback, CancellationToken cancellationToken)
        {
            // With the switch enabled nothing is fetched or written, so existing parameter values
            // stay as they are.
            if (ModellerCoreSwitch.DisableAxParameterInitialization.Enabled)
            {
                return;
            }

            var currentDataSourceValues = await currencyInformationProvider.GetCurrencyInformation(dataSource, cancellationToken);
            var currency = currentDataSourceValues.Currency != null ? (string)currentDataSourceValues.Currency : fallback;

            SetUserParameterValue("RateType", currentDataSourceValues.RateType ?? "Default");
            SetUserParameterValue("PivotCurrency", currency);
            SetUserParameterValue("ReportingCurrency", currency);
        }

        /// <summary>
        /// Creates the parameter with the maximum string type if it doesn't exist yet, then
        /// overwrites its value, so each run replaces earlier values.
        /// </summary>
        private void SetUserParameterValue(string name, string value)
        {
            parameterInitializer
                .GetOrCreateUserParameter(dataSource, new ParameterName(name), StringDataType.Max)
                .Value = value;
        }
    }
}
