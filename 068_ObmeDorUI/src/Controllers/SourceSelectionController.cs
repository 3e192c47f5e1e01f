/*
 * Supplies data for choosing sources: data source types, solutions, license quota state and
 * solution icons. GetSources builds one AllSourcesViewModel in steps. It loads available data
 * sources first, then quota and grace-period figures, then, when asked, available and custom
 * solutions. The data source and solution steps catch recoverable errors, log them, fill in
 * fallbacks and set HasFailure, so a partial model is still returned; the quota step is not
 * guarded. Other actions group data source types and installed solutions by category, and Icon
 * resolves a solution's icon from local content or online metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.OnlineContent;
using Pelvazo.Web.Core.Routing;
using GarmeFen.Core.Contents;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Serilog;
using ObmeDor.UI.Content.Installed;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [SessionState(SessionStateBehavior.Disabled)]
    [Lock(Pelvazo.Web.Core.Controllers.LockType.Read)]
    public class SourceSelectionController : Controller
    {
        private readonly ISolutionsProvider _solutionsProvider;
        private readonly IDataSourceTypeDescriptorProvider _dataSourceTypeDescriptorProvider;
        private readonly ISolutionResourceDerivedIconProvider _solutionIconProvider;
        private readonly IOnlineContentWebService _onlineContent;
        private readonly IAvailableSolutionViewModelConverter _solutionViewModelConverter;
        private readonly ILicenseStore _licenseStore;
        private readonly IAccessPoint _accessPoint;
        private readonly ILicenseGracePeriodChecker _licenseGracePeriodChecker;
        private readonly ILogger _logger;

        public SourceSelectionController(
            ISolutionsProvider solutionsProvider,
            IDataSourceTypeDescriptorProvider dataSourceTypeDescriptorProvider,
            ISolutionResourceDerivedIconProvider solutionIconProvider,
            IOnlineContentWebService onlineContent,
            IAvailableSolutionViewModelConverter solutionViewModelConverter,
            ILicenseStore licenseStore,
            IAccessPoint accessPoint,
            ILicenseGracePeriodChecker licenseGracePeriodChecker,
            ILogger logger)
        {
            _solutionsProvider = solutionsProvider;
            _dataSourceTypeDescriptorProvider = dataSourceTypeDescriptorProvider;
            _solutionIconProvider = solutionIconProvider;
            _onlineContent = onlineContent;
            _solutionViewModelConverter = solutionViewModelConverter;
            _licenseStore = licenseStore;
            _accessPoint = accessPoint;
            _licenseGracePeriodChecker = licenseGracePeriodChecker;
            _logger = logger;
        }

        public async Task<JsonNetResult<AllSourcesViewModel>> GetSources(bool includeSolutions)
        {
            var model = new AllSourcesViewModel();

            // If this step fails, HasFailure is set and an empty data source list is used, but the
            // remaining steps still run.
            await PopulateAvailableDataSourcesSafe(model, CancellationToken.None)
                .ConfigureAwait(false);

            PopulateDataSourceQuotaUsage(model);

            if (includeSolutions)
            {
                await PopulateSolutionsViewModelsSafe(model)
                    .ConfigureAwait(false);
            }
            else
            {
                // Set explicitly to an empty array so the model never depends on its default for
                // Solutions when solutions are not requested.
                model.Solutions = Array.Empty<AvailableSolutionViewModel>();
            }

            return JsonNetResult.CreateForTypeScript(model);
        }

        /// <summary>
        /// Not wrapped in try/catch like the other steps, so any failure in the license store,
        /// access point or grace period checker propagates out of GetSources.
        /// </summary>
        private void PopulateDataSourceQuotaUsage(AllSourcesViewModel model)
        {
            var license = _licenseStore.GetLicense();
            var licenseInfo = _licenseStore.GetLicenseInfo();

            // Without a DataSourcesCount in the license, the quota is never reported as reached.
            // For example, a null count gives false, while a count of 5 asks the access point
            // whether 5 has been reached.
            model.DataSourceQuotaReached = license.DataSourcesCount.HasValue && _accessPoint.DataSourceQuotaReached(license.DataSourcesCount.Value);
            model.CurrentActiveDataSourceCount = _accessPoint.GetDataSourceCount();
            model.RemainingLicenseGracePeriod = _licenseGracePeriodChecker.GraceDaysRemaining(license, licenseInfo);
        }

        private async Task PopulateAvailableDataSourcesSafe(AllSourcesViewModel model, CancellationToken cancellationToken)
        {
            try
            {
                model.DataSources = await _dataSourceTypeDescriptorProvider.GetAvailableDataSources(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exceptions for which AlwaysThrow is true are rethrown with their original stack.
                // Any other exception becomes a warning plus an empty data source list.
                if (e.AlwaysThrow())
                {
                    throw;
                }
                _logger.Warning(e, "Error getting available data sources");
                model.DataSources = Array.Empty<AvailableDataSourceViewModel>();
                model.HasFailure = true;
            }        
        }

        private async Task PopulateSolutionsViewModelsSafe(AllSourcesViewModel model)
        {
            // Declared outside the try so the catch can reuse custom solutions read before the
            // failure. It stays null if GetCustomSolutions itself threw.
            IReadOnlyList<InstalledSolutionContent> customSolutions = null;

            try
            {
                customSolutions = _solutionsProvider.GetCustomSolutions();

                var availableSolutions = await _solutionsProvider.GetAvailableSolutions()
                    .ConfigureAwait(false);

                // Available solutions come first and custom ones after. ToArray materializes the
                // list inside the try, so conversion errors are also caught here.
                model.Solutions = availableSolutions.Select(_solutionViewModelConverter.ViewModel)
                    .Concat(customSolutions.Select(_solutionViewModelConverter.ViewModel))
                    .ToArray();
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow())
                {
                    throw;
                }
                _logger.Warning(e, "Error getting available solutions");
                // If custom solutions were loaded before the error, only they are returned;
                // otherwise the result is an empty array.
                model.Solutions = customSolutions?.Select(_solutionViewModelConverter.ViewModel).ToArray() ?? Array.Empty<AvailableSolutionViewModel>();
                model.HasFailure = true;
            }
        }

        public async Task<JsonNetResult<IEnumerable<DataSourceGroup>>> EnumerateSources()
        {
            // Unlike GetSources, this action does not catch errors from the descriptor provider.
            return new JsonNetResult<IEnumerable<DataSourceGroup>>(await EnumerateDataSourceGroups(CancellationToken.None)
                .ConfigureAwait(false));
        }

        public JsonNetResult<IEnumerable<SolutionGroupViewModel>> EnumerateSolutions()
        {
            return new JsonNetResult<IEnumerable<SolutionGroupViewModel>>(
                _solutionsProvider.GetInstalledSolutions()
                    .Where(s => s.ContentData.DataSources.Any(ds => ds.Id == s.ContentData.PrimaryDataSourceId))
                    .GroupBy(s => s.InstalledContentMetadata?.ContentMetadata.Categories.FirstOrDefault()
                      ?? Localization.SolutionText.OldSolutionDefaultCategory)
                    .OrderBy(g => g.Key) // Order groups by solution category
                    .Select(CreateSolutionGroupViewModel));
        }
        
        private async Task<IEnumerable<DataSourceGroup>> EnumerateDataSourceGroups(CancellationToken cancellationToken)
        {
            return (await _dataSourceTypeDescriptorProvider.GetDataSourceTypeDescriptors(cancellationToken).ConfigureAwait(false))
                .OrderBy(typeInfo => typeInfo.Category)
                .GroupBy(typeInfo => typeInfo.Category)
                .Select(GetGroup);
        }

        private static DataSourceGroup GetGroup(IGrouping<string, DataSourceTypeDescriptor> grouping)
        {
            return new DataSourceGroup
            {
                Name = grouping.Key,
                DataSources = grouping.OrderBy(ds => ds.Name)
            };
        }
        
        private SolutionGroupViewModel CreateSolutionGroupViewModel(IGrouping<string, InstalledSolutionContent> solutionGroup)
        {
            return new SolutionGroupViewModel(solutionGroup.Key,
                                              solutionGroup.Select(CreateSolutionDefinitionViewModel).OrderBy(s => s.Name)
                                                           .ToArray());
        }

        private SolutionDefinitionViewModel CreateSolutionDefinitionViewModel(InstalledSolutionContent solution)
        {
            return new SolutionDefinitionViewModel(solution);
        }

        [HttpGet]
        [NoCache]
        [PelvazoRoute(null, OrganizationRoute = true, LowLogLevel = true)]
        public async Task<FileContentResult> Icon(Guid solutionId)
        {
            // Custom solutions take priority: when one matches, its icon is derived locally and
            // online content is never queried.
            var solution = _solutionsProvider.GetCustomSolution(solutionId);
            if (solution != null)
            {
                return await LocalSolutionIcon(solution).ConfigureAwait(false);
            }

            // A null metadata response and a null LatestVersionMetadata both lead to the
            // NotFoundException at the end.
            var availableSolution = (await _onlineContent.ContentMetadata(solutionId).ConfigureAwait(false))?.LatestVersionMetadata;
            if (availableSolution != null)
            {
                // An icon in the online metadata is returned with its stated MIME type. Otherwise
                // the icon is derived from the primary data source package.
                if (availableSolution.Icon != null)
                {
                    return File(availableSolution.Icon, availableSolution.IconMimeType);
                }
                    
                var iconMaybe = await _solutionIconProvider.GetIconFromPrimaryDataSource(availableSolution.PrimaryDataSource.PackageId, CancellationToken.None)
                    .ConfigureAwait(false);

                // When the provider yields no icon, the fallback passed to Or throws
                // NotFoundException.
                return iconMaybe.Select(icon => File(icon.ByteData(), icon.MimeType))
                    .Or(() => throw new NotFoundException());
            }

            throw new NotFoundException();
        }

        private async Task<FileContentResult> LocalSolutionIcon(InstalledSolutionContent installedSolutionContent)
        {
            // Unlike the online path, there is no fallback here; the derived icon is used
            // directly.
            var icon = await _solutionIconProvider.GetDerivedIcon(installedSolutionContent.ContentData, CancellationToken.None).ConfigureAwait(false);
            return File(icon.ByteData(), icon.MimeType);
        }
    }
}
