/*
 * Checks that the gateway id configured on a data source refers to a gateway that exists in the
 * organization's repository, and fails with an error that names the gateway.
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

    public class DataGatewayExistsValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDataGatewayRepository _dataGatewayRepository;
        private readonly OrganizationId _organizationId;

        public DataGatewayExistsValidationRule(
            IValidationContext validationContext,
            IConfiguredDataSource dataSource,
            IDataGatewayRepository dataGatewayRepository,
            OrganizationId organizationId)
        {
            _dataSource = dataSource;
            _dataGatewayRepository = dataGatewayRepository;
            _organizationId = organizationId;
            ValidationContext = validationContext;
        }

        public Enum Code => DataGatewayValidationCode.DataGatewayMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSource.DataGatewayName);

        public bool? Validate()
        {
            // Unlike the other gateway rules, this one never returns null. When an id is present,
            // the result is whether the repository lookup found a gateway; when there is no id,
            // the rule passes with true. For example, an id for which Get returns null gives
            // false.
            return ((IDataSourceHostProxyContext)_dataSource).DataGatewayId
                .Select(d => _dataGatewayRepository.Get(d, _organizationId, CancellationToken.None) != null)
                .Or(() => true);
        }
    }
}
