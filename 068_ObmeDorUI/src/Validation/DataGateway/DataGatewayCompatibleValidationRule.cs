/*
 * Checks whether the data gateway behind a configured data source is compatible, as a validation
 * rule that reports an error with the gateway name as its message argument. Validate looks up the
 * gateway by the source's gateway id within the given organization, then hands it to the version
 * status checker, whose answer becomes the result.
 */
namespace ObmeDor.UI.Validation.DataGateway
{
    using System;
    using System.Threading;
    using GarmeFen.Core.Security;
    using Pelvazo.Collections;
    using Core.DomainModel.Validation;
    using Core.DomainModel.Validation.DataGateway;
    using Core.Source;
    using DataGateways;

    public class DataGatewayCompatibleValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDataGatewayRepository _dataGatewayRepository;
        private readonly IDataGatewayVersionStatusChecker _gatewayVersionStatusChecker;
        private readonly OrganizationId _organizationId;
        
        public DataGatewayCompatibleValidationRule(
            IValidationContext validationContext,
            IConfiguredDataSource dataSource,
            IDataGatewayRepository dataGatewayRepository,
            IDataGatewayVersionStatusChecker gatewayVersionStatusChecker,
            OrganizationId organizationId)
        {
            _dataSource = dataSource;
            _dataGatewayRepository = dataGatewayRepository;
            _gatewayVersionStatusChecker = gatewayVersionStatusChecker;
            _organizationId = organizationId;
            ValidationContext = validationContext;
        }

        public Enum Code => DataGatewayValidationCode.DataGatewayIncompatible;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSource.DataGatewayName);

        public bool? Validate()
        {
            // The data source must also implement IDataSourceHostProxyContext, or this cast throws
            // InvalidCastException.
            var id = ((IDataSourceHostProxyContext)_dataSource).DataGatewayId.OrNull();
            // With no gateway id the rule returns null rather than false, so a source without a
            // gateway is not reported as incompatible here.
            if (id == null)
            {
                return null;
            }

            // Because of CancellationToken.None, this rule cannot cancel the repository lookup.
            var gateway = _dataGatewayRepository.Get(id, _organizationId, CancellationToken.None);
            if (gateway == null)
            {
                return null;
            }

            return _gatewayVersionStatusChecker.IsCompatible(gateway);
        }
    }
}
