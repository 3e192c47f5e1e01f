/*
 * Decides whether a data source can be used through a data gateway: non-cloud sources always can,
 * while cloud sources can only when the DisableIsCloud condition is satisfied for the given
 * settings and stored file, evaluated as if a gateway were present.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

[SingleInstance(As = [typeof(IDataSourceSupportsDataGatewaysJudge)])]
public class DataSourceSupportsDataGatewaysJudge : IDataSourceSupportsDataGatewaysJudge
{
	private readonly IDataSourceConditionSatisfiedJudge _dataSourceSettingEnabledJudge;

	public DataSourceSupportsDataGatewaysJudge(IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge)
	{
		_dataSourceSettingEnabledJudge = dataSourceSettingEnabledJudge;
	}

	public bool SupportsDataGateways(IDataSourceMetadataModel metadata, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile)
	{
		// The || short-circuits, so the condition judge is consulted only for metadata with
		// IsCloud set.
		return !metadata.IsCloud ||
				_dataSourceSettingEnabledJudge.Satisfies(
				metadata.DisableIsCloud,
				settings,
				storedFile,
				hasGateway: true);
	}
}
