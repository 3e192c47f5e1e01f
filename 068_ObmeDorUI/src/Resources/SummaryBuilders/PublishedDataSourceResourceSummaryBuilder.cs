/*
 * Produces summary nodes for a PublishedDataSourceResource, using the generic data-source summary
 * base in the same way as the unpublished builder. The only difference is the properties section:
 * it is built by a published-resource properties builder that receives the entire resource rather
 * than its Properties member. Every other injected service is passed unchanged to the base
 * constructor.
 */
namespace ObmeDor.UI.Resources.SummaryBuilders;

using System.Collections.Generic;

using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;


/// <summary>
/// The published-resource properties builder is not passed to the base, so the primary constructor
/// keeps it captured for the override.
/// </summary>
public class PublishedDataSourceResourceSummaryBuilder(
  IPublishedResourcePropertiesSummaryBuilder propertiesSummaryBuilder,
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
  : BaseDataSourceResourceSummaryBuilder<PublishedDataSourceResource>(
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
  /// Passes the whole item to the generic Build call, with IDataSourceState given explicitly as its
  /// type argument.
  /// </summary>
  protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PublishedDataSourceResource item) => propertiesSummaryBuilder.Build<IDataSourceState>(item);
}
