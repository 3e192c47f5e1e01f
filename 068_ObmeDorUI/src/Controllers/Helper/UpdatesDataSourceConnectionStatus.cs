/*
 * Tests a configured data source's connection and writes the outcome back onto it. If the source
 * uses a data gateway, the gateway status is refreshed first. Then a connection-testing rule set
 * is validated, built from the metadata, setting, gateway and OAuth rule sets, the offline policy
 * and the organization. Only a source that passes validation reaches the real connection tester;
 * otherwise a single failed result is recorded. The boolean result is read back from the source's
 * last known status.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.DataSourceMetadata.Validation;
using ObmeDor.UI.Localization;
using IDataSourceSettingRuleSet = ObmeDor.UI.DataSourceMetadata.Validation.IDataSourceSettingRuleSet;

namespace ObmeDor.UI.Controllers.Helper
{
    public class UpdatesDataSourceConnectionStatus : IUpdatesDataSourceConnectionStatus
    {
        private IDataGatewayStatusCheckService _dataGatewayStatusCheckService;
        private IDataSourceConnectionTester _connectionTester;
        private OrganizationId _organizationId;
        private IValidator _validator;
        private ILatestDataSourceMetadataProvider _metadataProvider;
        private IDataSourceSettingRuleSet _dataSourceSettingRuleSet;
        private IDataGatewayRuleSet _dataGatewayRuleSet;
        private IDataSourceOAuthRuleSet _dataSourceOAuthRuleSet;
        private IAllowOfflineDataSources _allowOfflineDataSources;

        public UpdatesDataSourceConnectionStatus(
            IDataGatewayStatusCheckService dataGatewayStatusCheckService, IDataSourceConnectionTester connectionTester,
            OrganizationId organizationId,
            IValidator validator, ILatestDataSourceMetadataProvider metadataProvider, IDataSourceSettingRuleSet dataSourceSettingRuleSet, IDataGatewayRuleSet dataGatewayRuleSet, IDataSourceOAuthRuleSet dataSourceOAuthRuleSet, IAllowOfflineDataSources allowOfflineDataSources
        )
        {
            this._dataGatewayStatusCheckService = dataGatewayStatusCheckService;
            this._connectionTester = connectionTester;
            this._organizationId = organizationId;
            this._validator = validator;
            this._metadataProvider = metadataProvider;
            this._dataSourceSettingRuleSet = dataSourceSettingRuleSet;
            this._dataGatewayRuleSet = dataGatewayRuleSet;
            this._dataSourceOAuthRuleSet = dataSourceOAuthRuleSet;
            this._allowOfflineDataSources = allowOfflineDataSources;
        }

        public async Task<bool> TestConnection(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // DataGatewayId is an optional value: the refresh runs only when one is present, and
            // it runs before the validation below.
            if (dataSource.DataGatewayId.Any())
            {
                await _dataGatewayStatusCheckService
                    .Refresh(dataSource.DataGatewayId.OrNull(), this._organizationId, cancellationToken)
                    .ConfigureAwait(false);
            }

            var validationRuleSet = new DataSourceConnectionTestingRuleSet(
                dataSource, this._metadataProvider, this._dataSourceSettingRuleSet, this._dataGatewayRuleSet, this._dataSourceOAuthRuleSet, this._allowOfflineDataSources, this._organizationId);

            // The source counts as valid only when the validator reports no errors for the rule
            // set.
            var isValid = this._validator.Validate(validationRuleSet, cancellationToken).Errors().None();

            // An invalid source never reaches the connection tester; it gets a failed result
            // carrying the validation-stopped text instead.
            var status = isValid
                ? await this.GetTestConnectionStatus(dataSource, cancellationToken).ConfigureAwait(false)
                : CreateError(DataSourceText.TestConnectionStoppedByValidationError);

            // The status is stored on the source before the return value is computed. The return
            // value comes from LastKnownConnectionStatus, not from status itself.
            dataSource.UpdateConnectionStatus(status);
            // False when there is no last known status. True when every result succeeded, which
            // also holds for a status with no results, since All returns true on an empty
            // sequence.
            return dataSource.LastKnownConnectionStatus?.Results.All(r => r.WasSuccessful()) ?? false;
        }

        private async Task<CompositeTestConnectionResult> GetTestConnectionStatus(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return await this._connectionTester.TestConnectionStatus(dataSource, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Wraps one Failed TestConnectionResult into a composite result; the result has an empty
        /// string as its second argument and the message as its third.
        /// </summary>
        private static CompositeTestConnectionResult CreateError(string message)
        {
            return new CompositeTestConnectionResult(new TestConnectionResult(ActionResultType.Failed, string.Empty, message).ToEnumerable());
        }
    }
}
