/*
 * Checks whether the data gateway behind a configured data source is connected. Validate fetches
 * the gateway by id and organization and returns its IsConnected flag. When offline data sources
 * are allowed, a failure is reported as a warning instead of an error.
 */
namespace ObmeDor.UI.Validation.DataGateway
{
    using System;
    using System.Threading;
    using GarmeFen.Core.Security;
    using Pelvazo.Collections;
    using Core.DataSources;
    using Core.DomainModel.Validation;
    using Core.DomainModel.Validation.DataGateway;
    using Core.Source;
    using DataGateways;

    public class DataGatewayConnectedValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDataGatewayRepository _dataGatewayRepository;
        private readonly IAllowOfflineDataSources _allowOfflineDataSources;
        private readonly OrganizationId _organizationId;

        public DataGatewayConnectedValidationRule(
            IValidationContext validationContext,
            IConfiguredDataSource dataSource,
            IDataGatewayRepository dataGatewayRepository,
            IAllowOfflineDataSources allowOfflineDataSources,
            OrganizationId organizationId)
        {
            _dataSource = dataSource;
            _dataGatewayRepository = dataGatewayRepository;
            _allowOfflineDataSources = allowOfflineDataSources;
            _organizationId = organizationId;
            ValidationContext = validationContext;
        }

        public Enum Code => DataGatewayValidationCode.DataGatewayNotConnected;

        public IValidationContext ValidationContext { get; }

        /// <summary>
        /// The offline setting is read on every access, so a change to it takes effect without
        /// rebuilding the rule.
        /// </summary>
        public Severity Severity => _allowOfflineDataSources.Allow() 
            ? Severity.Warning 
            : Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSource.DataGatewayName);

        public bool? Validate()
        {
            // As in the other gateway rules, a data source that does not implement
            // IDataSourceHostProxyContext throws at this cast.
            var id = ((IDataSourceHostProxyContext)_dataSource).DataGatewayId.OrNull();
            if (id == null)
            {
                return null;
            }

            // The null-conditional makes an unknown gateway yield null, so the rule fails only for
            // a gateway that is found and not connected.
            return _dataGatewayRepository.Get(id, _organizationId, CancellationToken.None)?.IsConnected;
        }
    }
}
