/*
 * Sets or clears the data gateway of the configured data source, inside the validation runner. A
 * non-null GatewayId is looked up in the repository for the organization given at construction,
 * and a null one clears the gateway.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataGateways;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DataSourceSetGatewayIdCommand : ICommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IConfiguredDataSource _dataSource;
    private readonly IDataGatewayRepository _dataGatewayRepository;
    private readonly OrganizationId _organizationId;

    public DataSourceSetGatewayIdCommand(IValidationRunner validationRunner, IConfiguredDataSource dataSource, IDataGatewayRepository dataGatewayRepository, OrganizationId organizationId)
    {
        _validationRunner = validationRunner;
        _dataSource = dataSource;
        _dataGatewayRepository = dataGatewayRepository;
        _organizationId = organizationId;
    }

    /// <summary>
    /// Null means the gateway is removed from the data source.
    /// </summary>
    public Guid? GatewayId { get; set; }

    public void Execute()
    {
	    _validationRunner.RunAndValidate(() =>
		{
			if (GatewayId is not null)
			{
				var dataGateway = _dataGatewayRepository.Get(new DataGatewayId(GatewayId.Value), _organizationId, CancellationToken.None);
				// If the repository returns null for the id, both arguments become null through
				// the ?. operator. In that case SetDataGateway is called with a null id and name,
				// not ClearDataGateway.
				_dataSource.SetDataGateway(dataGateway?.Id, dataGateway?.Name);
			}
			else
			{
				_dataSource.ClearDataGateway();
			}
		});
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
