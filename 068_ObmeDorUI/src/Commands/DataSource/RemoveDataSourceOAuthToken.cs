/*
 * Removes the OAuth tokens whose name matches SelectedTokenName from the configured data source.
 * It then prunes every remaining token whose name is neither an available nor a selected company
 * name. Both passes rewrite the data source's token list inside the validation runner.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.DataSource;

[UsedInTypeScript]
public class RemoveDataSourceOAuthToken : ICommand
{
  private readonly IValidationRunner validationRunner;
  private readonly IConfiguredDataSource dataSourceResource;
  private readonly ILogger logger;
  private readonly ICachingOAuthTokensRepository oAuthTokensRepository;
  private readonly IDataSourceCompaniesProvider dataSourceCompaniesProvider;

  public RemoveDataSourceOAuthToken(
    IValidationRunner validationRunner,
    IConfiguredDataSource dataSourceResource,
    ILogger logger,
    ICachingOAuthTokensRepository oAuthTokensRepository,
    IDataSourceCompaniesProvider dataSourceCompaniesProvider)
  {
    this.validationRunner = validationRunner;
    this.dataSourceResource = dataSourceResource;
    this.logger = logger;
    this.oAuthTokensRepository = oAuthTokensRepository;
    this.dataSourceCompaniesProvider = dataSourceCompaniesProvider;

    SelectedTokenName = string.Empty;
  }

  public string SelectedTokenName { get; init; }

  public void Execute() => validationRunner.RunAndValidate(DoExecute);

  private void DoExecute()
  {
    logger.Information("Removing token {TokenName}", SelectedTokenName);

    // Every token carrying the selected name is removed, not just the first one found.
    dataSourceResource.OAuthTokens = dataSourceResource.OAuthTokens.Where(t => oAuthTokensRepository.GetTokenName(t) != SelectedTokenName).ToList();

    //The above call does not remove all stale tokens for this data source
    RemoveJunkTokens().Wait();
  }

  private async Task RemoveJunkTokens()
  {
    // Available and selected companies are both fetched before filtering, and a token survives if
    // its name appears in either list. Example: available {A, B}, selected {C}, tokens named A, C
    // and D leaves A and C.
    var available = await dataSourceCompaniesProvider.GetAvailableCompanies(dataSourceResource, CancellationToken.None);
    var availableCompanies = available.Select(c => c.Value);

    var selected = await dataSourceCompaniesProvider.GetSelectedCompanies(dataSourceResource, CancellationToken.None);
    var selectedCompanies = selected.Select(c => c.Value);

    var idsToKeep = dataSourceResource.OAuthTokens.Where(t => ShouldKeepToken(availableCompanies, oAuthTokensRepository.GetTokenName(t), selectedCompanies)).ToList();

    // The logged count is computed before the list is replaced, so it equals the number of tokens
    // dropped by this pass.
    logger.Debug("Removing {Count} junk tokens", dataSourceResource.OAuthTokens.Count - idsToKeep.Count);

    dataSourceResource.OAuthTokens = idsToKeep.ToList();
  }

  /// <summary>
  /// Each token name is scanned linearly against the lists, and the selected list is only checked
  /// when the name is not among the available companies.
  /// </summary>
  private static bool ShouldKeepToken(IEnumerable<string> availableCompanies, string tokenName, IEnumerable<string> selectedCompanies) =>
    availableCompanies.Contains(tokenName) || selectedCompanies.Contains(tokenName);

  public void Revert() => throw new NotImplementedException();
}
