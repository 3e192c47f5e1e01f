/*
 * Produces summary nodes for a DataSourceResource by deriving from the generic data-source summary
 * base and filling in only the resource-properties section. Ten of the eleven injected services go
 * straight to the base constructor in the order it expects; the remaining properties builder is
 * captured here and used only by the override.
 */
namespace ObmeDor.UI.Resources.SummaryBuilders;

using System.Collections.Generic;

using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;


/// <summary>
/// The propertiesSummaryBuilder parameter is not forwarded to the base, so the primary constructor
/// keeps it captured for the override below.
/// </summary>
public class DataSourceResourceSummaryBuilder(
  IResourcePropertiesSummaryBuilder propertiesSummaryBuilder,
  IDataSourcePropertiesSummaryBuilder dataSourcePropertiesSummaryBuilder,
  IUserParameterProviderSummaryBuilder userParameterSummaryBuilder,
  IDataSourceSettingSummaryBuilder settingSummaryBuilder,
  IDataSourceSettingCategoriesProvider dataSourceSettingCategoriesProvider,
  IResourceIconProvider iconProvider, 
  ICultureProvider cultureProvider,
  IDataSourceSummaryContextProvider contextProvider,
  IDataSourceSupportsDataGatewaysJudge supportsDataGateways,
  IDataGatewayRepository gatewayRepository,
  IResourceOrganizationResolver organizationResolver) 
  : BaseDataSourceResourceSummaryBuilder<DataSourceResource>(
    dataSourcePropertiesSummaryBuilder, 
    userParameterSummaryBuilder, 
    settingSummaryBuilder, 
    dataSourceSettingCategoriesProvider, 
    iconProvider, 
    cultureProvider,
    contextProvider,
    supportsDataGateways,
    gatewayRepository,
    organizationResolver) {

  /// <summary>
  /// Hands the builder only the resource's Properties member, not the whole resource.
  /// </summary>
  protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(DataSourceResource item) => propertiesSummaryBuilder.Build(item.Properties);
}
