/*
 * Carries a deployed solution's data source state into the freshly installed version of that
 * solution during an upgrade. ConfigureDataSources first sorts every data source under the two
 * folders into three groups: new data sources matched to an existing one, existing data sources
 * nothing matched, and new data sources with no match. Matched pairs get the old gateway,
 * settings, parameters, tokens, retry options and possibly the old stored file copied onto the new
 * resource. Unmatched existing ones are cloned under their matched parent when one exists.
 * Unmatched new ones are disabled when not configured, and every touched resource is saved through
 * the resource repository.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Holds no per-upgrade state; every call works only from its arguments and the injected
    /// services, so one instance can serve several upgrades.
    /// </summary>
    public class SolutionUpgradeDataSourceConfigurer : ISolutionUpgradeDataSourceConfigurer
    {
        private readonly Serilog.ILogger _logger;
        private readonly GarmeFen.Core.Resources.IInsecureResourceService _insecureResourceService;
        private readonly ISolutionDeploymentDataStore _solutionDeploymentDataStore;
        private readonly GarmeFen.Core.Resources.IResourceRepository _resourceRepository;
        private readonly ObmeDor.UI.Resources.IStoredFileManager _storedFileManager;
        private readonly IDataSourceFileSettingFinder _dataSourceFileSettingFinder;
        private readonly ISolutionUpgradeScopedActions _solutionUpgradeScopedActions;

        public SolutionUpgradeDataSourceConfigurer(
            Serilog.ILogger logger,
            GarmeFen.Core.Resources.IInsecureResourceService insecureResourceService,
            ISolutionDeploymentDataStore solutionDeploymentDataStore,
            GarmeFen.Core.Resources.IResourceRepository resourceRepository,
            ObmeDor.UI.Resources.IStoredFileManager storedFileManager,
            IDataSourceFileSettingFinder dataSourceFileSettingFinder,
            ISolutionUpgradeScopedActions solutionUpgradeScopedActions)
        {
            _logger = logger;
            _insecureResourceService = insecureResourceService;
            _solutionDeploymentDataStore = solutionDeploymentDataStore;
            _resourceRepository = resourceRepository;
            _storedFileManager = storedFileManager;
            _dataSourceFileSettingFinder = dataSourceFileSettingFinder;
            _solutionUpgradeScopedActions = solutionUpgradeScopedActions;
        }

        /// <summary>
        /// Matched pairs and user-added data sources are processed one after another, and only then
        /// are the unmatched new data sources checked concurrently. dataSourceFileVersions maps a
        /// data source's default-culture name to the file hash the new solution ships with.
        /// </summary>
        public async System.Threading.Tasks.Task ConfigureDataSources(
            GarmeFen.Core.Resources.Folder existingFolder,
            GarmeFen.Core.Resources.Folder newFolder,
            System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions,
            ISolutionNamesProvider namesProvider,
            System.Threading.CancellationToken cancellationToken)
        {
            // Categorizing happens once, before any resource is changed, so later saves cannot
            // affect which group a data source lands in.
            var (matched, additional, newInSolution) = CategorizeDataSources(existingFolder, newFolder, namesProvider);

            matched.ForEach(m => ConfigureDataSource(existingFolder, newFolder, m.Deployed, m.Updated, dataSourceFileVersions));
            // A user-added data source whose parent was not matched reaches
            // CopyAdditionalDataSource with a null parent and is only logged.
            additional.ForEach(added => CopyAdditionalDataSource(existingFolder, newFolder, added.Additional, added.Parent, dataSourceFileVersions));

            // Each new-only data source is checked and saved independently, and the task completes
            // when all of them have.
            await System.Threading.Tasks.Task.WhenAll(newInSolution.Select(async ds => await DisableDataSourceIfNotConfigured(ds, cancellationToken)));
        }

        /// <summary>
        /// Works on resource lists read once from each folder, so the three groups are consistent
        /// with each other for the whole upgrade.
        /// </summary>
        private CategorizedDataSources CategorizeDataSources(
            GarmeFen.Core.Resources.Folder existingFolder,
            GarmeFen.Core.Resources.Folder newFolder,
            ISolutionNamesProvider namesProvider)
        {
            // The stored file of each existing data source is captured here as a
            // CloneAndReplaceGuid copy, or null when there is no descriptor or content. That copy,
            // not the original, is what later gets attached to new data sources.
            var existingDataSources = DataSourceResources(existingFolder).Select(ds => new DataSourceAndFile(ds, (GarmeFen.Core.Resources.Blobs.Blob)(object)ds.StoredFileDescriptor?.Content?.CloneAndReplaceGuid())).ToList();
            var newDataSources = DataSourceResources(newFolder).ToList();

            // A new data source with no existing counterpart is dropped from this list and
            // reappears below in newInSolution.
            var matched = newDataSources
                .Select(ds => (Updated: ds, Deployed: FindMatchingExistingDataSource(existingDataSources, ds, namesProvider)))
                .Where(match => match.Deployed != null)
                .ToList();

            // Existing data sources that no new one matched are treated as user added.
            var additional = existingDataSources
                .Where(existingDataSource =>
                    matched.None(matchedDataSource => matchedDataSource.Deployed.Resource.Id == existingDataSource.Resource.Id))
                .Select(userAdded => (
                    Additional: userAdded,
                    Parent: matched.FirstOrDefault(match =>
                        userAdded.Resource.Parent.Id == match.Deployed?.Resource.Id).Updated))
                .ToList();

            // Matching is by the new resource's Id, so this is exactly the complement of matched
            // within newDataSources.
            var newInSolution = newDataSources.Where(newDataSource =>
                matched.None(matchedDataSource => matchedDataSource.Updated.Id == newDataSource.Id))
                .ToList();

            return new CategorizedDataSources(matched, additional, newInSolution);
        }

        /// <summary>
        /// The resource is saved whether or not it was disabled, so every new-only data source is
        /// persisted once.
        /// </summary>
        private async System.Threading.Tasks.Task DisableDataSourceIfNotConfigured(ObmeDor.UI.Resources.DataSourceResource dataSourceResource, System.Threading.CancellationToken cancellationToken)
        {
            if (await _solutionUpgradeScopedActions.IsNotConfigured(dataSourceResource, cancellationToken))
            {
                dataSourceResource.Data.UserDisabled = true;
            }

            _resourceRepository.SystemSave(dataSourceResource);
        }

        /// <summary>
        /// Retains a data source the user added under a matched parent by cloning it and
        /// reparenting the clone to the parent's updated counterpart. State and file are then
        /// copied from the original exactly as for a matched pair.
        /// </summary>
        private void CopyAdditionalDataSource(
            GarmeFen.Core.Resources.Folder existingFolder,
            GarmeFen.Core.Resources.Folder newFolder,
            DataSourceAndFile addedDataSource,
            ObmeDor.UI.Resources.DataSourceResource parentDataSource,
            System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions)
        {
            // Without a matched parent there is nowhere in the new folder to attach the clone, so
            // it is not carried over.
            if (parentDataSource == null)
            {
                _logger.ForContext("DataSource", addedDataSource).Warning("A non-additional data source has been found that is missing in the version being updated to, will not be retained");
                return;
            }

            _logger.ForContext("DataSource", addedDataSource).Information("An additional data source has been found that is not in the version being updated to, will be retained");

            // The clone is taken so the existing resource stays untouched; SystemSaveOrCreate
            // later persists this new resource.
            var dataSourceResource = (ObmeDor.UI.Resources.DataSourceResource)addedDataSource.Resource.Clone();
            dataSourceResource.Parent = parentDataSource;

            ConfigureDataSource(existingFolder, newFolder, addedDataSource, dataSourceResource, dataSourceFileVersions);
        }

        /// <summary>
        /// Deployment data is read from the existing folder on every call, once per matched or
        /// retained data source.
        /// </summary>
        private void ConfigureDataSource(
            GarmeFen.Core.Resources.Folder existingFolder,
            GarmeFen.Core.Resources.Folder newFolder,
            DataSourceAndFile existingDataSource,
            ObmeDor.UI.Resources.DataSourceResource newDataSource,
            System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions)
        {
            _logger.Information("Copying DataSource State for {DataSource} (from {ExistingDataSource})", newDataSource.Name.DefaultCultureValue, existingDataSource.Resource.Name.DefaultCultureValue);

            var existingData = _solutionDeploymentDataStore.Get(existingFolder);

            CopyDataSourceState(newFolder, newDataSource, existingDataSource, existingFolder.Properties.FolderPathWithName, existingData, dataSourceFileVersions);
        }

        /// <summary>
        /// Ordering matters here: plain data fields are copied first, then parameters, then the
        /// file, then OAuth tokens and retry options, and the resource is saved only at the end.
        /// </summary>
        private void CopyDataSourceState(GarmeFen.Core.Resources.Folder newFolder, ObmeDor.UI.Resources.DataSourceResource newDataSource, DataSourceAndFile existingDataSource, string propertiesFolderPathWithName, DeploymentData existingData, System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions)
        {
            // All values come from a clone of the existing resource rather than from the existing
            // resource itself.
            var existingClone = (ObmeDor.UI.Resources.DataSourceResource)existingDataSource.Resource.Clone();

            newDataSource.Data.DataGatewayId = existingClone.Data.DataGatewayId;
            newDataSource.Data.DataGatewayName = existingClone.Data.DataGatewayName;
            newDataSource.Data.Settings = existingClone.Data.Settings;
            newDataSource.Data.InitialSettingsChanged = existingClone.Data.InitialSettingsChanged;
            newDataSource.Data.LastKnownConnectionStatus = existingClone.Data.LastKnownConnectionStatus;
            newDataSource.Data.LastTestConnectionSettingSummary = existingClone.Data.LastTestConnectionSettingSummary;
            newDataSource.Data.LastRefreshSourceSchemaSettingSummary = existingClone.Data.LastRefreshSourceSchemaSettingSummary;
            newDataSource.Data.LastKnownDiagnostics = existingClone.Data.LastKnownDiagnostics;
            newDataSource.Data.UserDisabled = existingClone.Data.UserDisabled;

            // Only parameters the new version declares are considered, so parameters existing only
            // in the old version are dropped. A parameter whose name matches takes the old value
            // only when the values differ, which also limits logging to real changes.
            foreach (var userParameter in newDataSource.Data.UserParameters)
            {
                var knownValue = existingClone.Data.UserParameters.FirstOrDefault(p => p.Name == userParameter.Name);
                if (knownValue != null && userParameter.Value != knownValue.Value)
                {
                    _logger.Information("{DataSource}: Retaining existing parameter value for {Parameter} ({Value})", newDataSource.Name.DefaultCultureValue, knownValue.Name, knownValue.Value);
                    userParameter.Value = knownValue.Value;
                }
            }

            // File handling runs only when a file setting is found by combining the new and the
            // existing data source's lookups; data sources without file settings skip it entirely.
            if (Pelvazo.Collections.Maybe.OrMaybe(GetFileSetting(newDataSource), GetFileSetting(existingClone)).Any())
            {
                CopyOrUpdateDataSourceFile(newFolder, newDataSource, existingDataSource, propertiesFolderPathWithName, existingData, dataSourceFileVersions);
            }

            // Copied after the file step, so a gateway cleared during file handling does not
            // affect the tokens.
            newDataSource.Data.OAuthTokens = existingClone.Data.OAuthTokens;

            CopyRetryConfiguration(newDataSource, existingClone);

            // SaveOrCreate is needed because a retained user-added data source is a clone that
            // does not exist in the repository yet.
            _resourceRepository.SystemSaveOrCreate(newDataSource);
        }

        /// <summary>
        /// Copies the three retry options as a unit, so the new data source keeps the user's retry
        /// behaviour.
        /// </summary>
        private static void CopyRetryConfiguration(ObmeDor.UI.Resources.DataSourceResource newDataSource, ObmeDor.UI.Resources.DataSourceResource existingClone)
        {
            newDataSource.Data.PipelineRetriesEnabled = existingClone.Data.PipelineRetriesEnabled;
            newDataSource.Data.NumberOfRetries = existingClone.Data.NumberOfRetries;
            newDataSource.Data.MinutesBetweenRetries = existingClone.Data.MinutesBetweenRetries;
        }

        /// <summary>
        /// When the solution ships a file, the detailed comparison in UpdateNewDataSourceFile
        /// decides. Otherwise the user's copied file is attached if there was one, and with neither
        /// file nothing changes.
        /// </summary>
        private void CopyOrUpdateDataSourceFile(
            GarmeFen.Core.Resources.Folder newFolder,
            ObmeDor.UI.Resources.DataSourceResource newDataSource,
            DataSourceAndFile existingDataSource,
            string propertiesFolderPathWithName,
            DeploymentData existingData,
            System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions)
        {
            if (newDataSource.StoredFile.HasFile)
            {
                UpdateNewDataSourceFile(newFolder, newDataSource, existingDataSource, propertiesFolderPathWithName, existingData, dataSourceFileVersions);
            }
            else if (existingDataSource.File != null)
            {
                _logger.Information("Retaining user changes for existing data source file because the solution does not have a file");
                _storedFileManager.SetFile(newDataSource, existingDataSource.File);
            }
        }

        /// <summary>
        /// Decides between the user's file and the solution's file by comparing the hash recorded
        /// at deployment with the hash the new solution supplies. The deployed hash is looked up by
        /// the existing data source's name and the updated one by the new name.
        /// </summary>
        private void UpdateNewDataSourceFile(GarmeFen.Core.Resources.Folder newFolder, ObmeDor.UI.Resources.DataSourceResource newDataSource, DataSourceAndFile existingDataSource, string propertiesFolderPathWithName, DeploymentData existingData, System.Collections.Generic.IReadOnlyDictionary<string, string> dataSourceFileVersions)
        {
            var deployedFileHash = existingData.Info.DataSourceFileVersions.Get(existingDataSource.Resource.Name.DefaultCultureValue);
            var updatedFileHash = dataSourceFileVersions.Get(newDataSource.Name.DefaultCultureValue);
            // Example: deployed hash "a1" and updated "b2" give true; both missing gives null ==
            // null and so false.
            var fileHasChangedInSolution = updatedFileHash != deployedFileHash;

            if (existingDataSource.File != null)
            {
                // A missing hash for the new version means nothing to compare against, so the
                // user's file is kept as is.
                if (updatedFileHash == null)
                {
                    _logger.Information("Solution does not have a file hash for {DataSource}, the existing data file will be used", newDataSource.Name.DefaultCultureValue);
                    _storedFileManager.SetFile(newDataSource, existingDataSource.File);
                }
                else
                {
                    UpdateNewDataSourceFileWithExisting(newFolder, newDataSource, existingDataSource.File, propertiesFolderPathWithName, fileHasChangedInSolution);
                }
            }
            else if (GetFileSetting(existingDataSource.Resource).Any(s => s.Value.IsNotEmpty()))
            {
                // No stored file exists but the file setting has a value, so the user pointed the
                // data source at a file elsewhere.
                if (fileHasChangedInSolution)
                {
                    _logger.Warning("{DataSource}: User changes detected for existing data source file and solution file changed. Using solution file since no existing stored file found", newDataSource.Name.DefaultCultureValue);
                    // The solution file replaces the user's choice, and the gateway copied from
                    // the old data source is cleared along with it.
                    newDataSource.Data.ClearDataGateway();
                }
                else
                {
                    _logger.Information("Retaining user changes for existing data source file because the version in the solution hasn't changed");
                    // Clearing the stored file leaves the file setting copied from the existing
                    // data source in force instead of the solution file.
                    _storedFileManager.ClearFile(newDataSource);
                }
            }
            else
            {
                // Nothing is changed, so the solution's stored file stays attached.
                _logger.Warning("{DataSource}: User changes detected for existing data source file, no existing file found; using solution file instead", newDataSource.Name.DefaultCultureValue);
            }
        }

        /// <summary>
        /// Checked in order: a file created by the system user has no user edits, so the solution
        /// file stays. A file whose hash equals the new content has nothing to keep. An unchanged
        /// solution version lets the user's file win. Otherwise both versions are kept.
        /// </summary>
        private void UpdateNewDataSourceFileWithExisting(GarmeFen.Core.Resources.Folder newFolder, ObmeDor.UI.Resources.DataSourceResource newDataSource, GarmeFen.Core.Resources.Blobs.Blob existingFile, string propertiesFolderPathWithName, bool fileHasChangedInSolution)
        {
            var existingFileName = existingFile.Name.DefaultCultureValue;
            if (existingFile.CreatedBy == GarmeFen.Core.Security.InternalUsers.SystemUser)
            {
                _logger.Information("No user changes detected for existing data source file: {FileName}", existingFileName);
            }
            else if (newDataSource.StoredFile.ContentHash == existingFile.Hash)
            {
                _logger.Information("User changes detected for existing data source file but contents are identical: {FileName}", existingFileName);
            }
            else if (!fileHasChangedInSolution)
            {
                _logger.Information("Retaining user changes for existing data source file because the version in the solution hasn't changed: {FileName}", existingFileName);
                RenameDataSourceFileIfNecessaryAndSave(newDataSource, existingFile);
            }
            else
            {
                // The user's edited file is preserved as a new resource in the new folder with an
                // "(Old) " prefix. For example, "Rates.xlsx" becomes "(Old) Rates.xlsx", while the
                // data source keeps the solution's file.
                var existingFileStoredRenamed = (GarmeFen.Core.Resources.Blobs.Blob)(object)((GarmeFen.Core.Resources.Resource)existingFile).CloneAndReplaceGuid();
                existingFileStoredRenamed.Name.DefaultCultureValue = "(Old) " + existingFileStoredRenamed.Name.DefaultCultureValue;
                existingFileStoredRenamed.Parent = newFolder;
                _resourceRepository.SystemSaveOrCreate(existingFileStoredRenamed);

                _logger.Warning("{DataSource}: User changes detected for existing data source file, it has been moved to: {NewFileFolderPath}", newDataSource.Name.DefaultCultureValue, propertiesFolderPathWithName + @"\" + existingFileStoredRenamed.Name.DefaultCultureValue);
            }
        }

        /// <summary>
        /// Attaches the user's retained file to the new data source and, for the one renamed pair
        /// of mapping files, first renames the blob to the new version's file name.
        /// </summary>
        private void RenameDataSourceFileIfNecessaryAndSave(ObmeDor.UI.Resources.DataSourceResource newDataSource, GarmeFen.Core.Resources.Blobs.Blob existingFile)
        {
            var existingFileName = existingFile.FileName;
            var newFileName = newDataSource.StoredFile.FileName;
            // These two names are a renamed pair matched in SageToAccessValriria. The user's file
            // is kept but takes the new name, so it lines up with what the new version expects.
            if ((existingFile.FileName == "Sage Valriria Category mapping.xlsx" && newFileName == "Access Valriria Category mapping.xlsx") 
                || (existingFile.FileName == "Access Valriria Category mapping.xlsx" && newFileName == "Sage Valriria Category mapping.xlsx"))
            {
                // Both the display name and OriginalFileName are replaced, and the blob is saved
                // before it is attached.
                _logger.Information("{ExistingFileName} is being retained, with new name: {NewFileName}", existingFileName, newFileName);
                ((GarmeFen.Core.Resources.Resource)existingFile).Name = new GarmeFen.Core.Localization.LocalizableString(newFileName);
                existingFile.OriginalFileName = newFileName;
                _resourceRepository.SystemSave(existingFile);
            }

            // Runs for every retained file, renamed or not.
            _storedFileManager.SetFile(newDataSource, existingFile);
        }

        /// <summary>
        /// Tries matches from strictest to loosest and stops at the first non-null one. The order
        /// is exact name ignoring case, the solution-named legacy primary with the same package,
        /// the renamed mapping pair, the Lodgement/Lodgment spelling, and finally the only
        /// non-additional data source with the same PackageId. Each SingleOrDefault throws if more
        /// than one existing data source fits its rule.
        /// </summary>
        private static DataSourceAndFile FindMatchingExistingDataSource(
            System.Collections.Generic.IReadOnlyList<DataSourceAndFile> existingDataSources,
            ObmeDor.UI.Resources.DataSourceResource newDataSource,
            ISolutionNamesProvider namesProvider)
            => existingDataSources.SingleOrDefault(d => d.Resource.Name.DefaultCultureValue.EqualsIgnoreCase(newDataSource.Name.DefaultCultureValue))
               ?? existingDataSources.SingleOrDefault(d => IsLegacyPrimaryDataSource(newDataSource, namesProvider, d))
               ?? SageToAccessValriria(existingDataSources, newDataSource)
               ?? LodgementToLodgment(existingDataSources, newDataSource)
               ?? existingDataSources.SingleOrDefault(d => d.Resource.Data.PackageId == newDataSource.Data.PackageId && !d.Resource.IsAdditionalDataSource());

        /// <summary>
        /// An old primary data source carried the solution's own name; it counts as a match only
        /// when the package ids also agree.
        /// </summary>
        private static bool IsLegacyPrimaryDataSource(ObmeDor.UI.Resources.DataSourceResource newDataSource, ISolutionNamesProvider namesProvider, DataSourceAndFile existingDataSource)
            => existingDataSource.Resource.Name.DefaultCultureValue.EqualsIgnoreCase(namesProvider.SolutionName.DefaultCultureValue)
               && existingDataSource.Resource.Data.PackageId == newDataSource.Data.PackageId;

        /// <summary>
        /// Maps each of the two category mapping names to the other one, so a data source renamed
        /// in either direction still finds its predecessor. Any other name returns null.
        /// </summary>
        private static DataSourceAndFile SageToAccessValriria(
            System.Collections.Generic.IReadOnlyList<DataSourceAndFile> existingDataSources,
            ObmeDor.UI.Resources.DataSourceResource newDataSource)
        {
            if (newDataSource.Name.DefaultCultureValue == "Access Valriria Category mapping")
            {
                return existingDataSources.SingleOrDefault(d => d.Resource.Name.DefaultCultureValue.EqualsIgnoreCase("Sage Valriria Category mapping"));
            }

            if (newDataSource.Name.DefaultCultureValue == "Sage Valriria Category mapping")
            {
                return existingDataSources.SingleOrDefault(d => d.Resource.Name.DefaultCultureValue.EqualsIgnoreCase("Access Valriria Category mapping"));
            }

            return null;
        }

        /// <summary>
        /// Handles both spellings in either direction. For example, new "Bank Lodgment Feed"
        /// matches existing "Bank Lodgement Feed", because the existing name is normalised to the
        /// new spelling before comparing.
        /// </summary>
        private static DataSourceAndFile LodgementToLodgment(
            System.Collections.Generic.IReadOnlyList<DataSourceAndFile> existingDataSources,
            ObmeDor.UI.Resources.DataSourceResource newDataSource)
        {
            if (newDataSource.Name.DefaultCultureValue.Contains("Lodgment"))
            {
                return existingDataSources.SingleOrDefault(d => d.Resource.Name.DefaultCultureValue.Replace("Lodgement", "Lodgment").EqualsIgnoreCase(newDataSource.Name.DefaultCultureValue));
            }

            if (newDataSource.Name.DefaultCultureValue.Contains("Lodgement"))
            {
                return existingDataSources.SingleOrDefault(d => d.Resource.Name.DefaultCultureValue.Replace("Lodgment", "Lodgement").EqualsIgnoreCase(newDataSource.Name.DefaultCultureValue));
            }

            return null;
        }

        /// <summary>
        /// The finder's result is empty when a data source has no file setting, which is what the
        /// Any checks above rely on.
        /// </summary>
        private Pelvazo.Collections.Maybe<ObmeDor.Core.Source.IDataSourceFileSetting> GetFileSetting(ObmeDor.UI.Resources.DataSourceResource dataSource)
            => _dataSourceFileSettingFinder.GetFileSetting(dataSource.Data);

        /// <summary>
        /// Returns every data source anywhere below the given resource, not only its direct
        /// children, without the secured service's access checks.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ObmeDor.UI.Resources.DataSourceResource> DataSourceResources(GarmeFen.Core.Resources.Resource resource)
            => _insecureResourceService.SearchDescendantResources(resource.Id, new GarmeFen.Core.Persistence.SearchFilters.ResourceTypeFilter(new[] { typeof(ObmeDor.UI.Resources.DataSourceResource) }))
                .OfType<ObmeDor.UI.Resources.DataSourceResource>();

        /// <summary>
        /// File is the captured copy of the existing stored file, or null when the data source had
        /// none.
        /// </summary>
        private record DataSourceAndFile(ObmeDor.UI.Resources.DataSourceResource Resource, GarmeFen.Core.Resources.Blobs.Blob File);

        /// <summary>
        /// Groups the three categorization results. Deployed in ExistingInBoth is never null, while
        /// Parent in UserAdded may be.
        /// </summary>
        private record CategorizedDataSources(
            System.Collections.Generic.IReadOnlyList<(ObmeDor.UI.Resources.DataSourceResource Updated, DataSourceAndFile Deployed)> ExistingInBoth,
            System.Collections.Generic.IReadOnlyList<(DataSourceAndFile Additional, ObmeDor.UI.Resources.DataSourceResource Parent)> UserAdded,
            System.Collections.Generic.IReadOnlyList<ObmeDor.UI.Resources.DataSourceResource> NewInSolution);
    }
}
