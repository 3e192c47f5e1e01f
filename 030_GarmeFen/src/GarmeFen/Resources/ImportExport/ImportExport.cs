/*
 * Imports and exports resource sets. Import stamps the creator and modifier on every incoming
 * resource, then copies the set into the destination inside a cached reference provider scope, and
 * returns references to the results together with the old-to-new id map. TryImport first rejects
 * system, read-only and unpermitted destinations, then links supporting resources that are already
 * stored, stops on name conflicts, and otherwise imports with ConflictResolution.Abort. Export
 * wraps the prepared set and hands it to a ResourceExporter built from the injected serializer and
 * cleaner.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.ImportExport
{
	public class ImportExport : IImportExport
	{
		private readonly ISensitiveInfoCleaner _sensitiveInfoCleaner;
		private readonly ICopyResourceTransaction _copyResourceTransaction;
		private readonly IZippedXmlDisconnectedResourceSetSerializer _zippedXmlDisconnectedResourceSetSerializer;

		public ImportExport(ISensitiveInfoCleaner sensitiveInfoCleaner, ICopyResourceTransaction copyResourceTransaction,
			IZippedXmlDisconnectedResourceSetSerializer serializer)
		{
			_sensitiveInfoCleaner = sensitiveInfoCleaner;
			_copyResourceTransaction = copyResourceTransaction;
			_zippedXmlDisconnectedResourceSetSerializer = serializer;
		}

		public ImportResult Import(DisconnectedResourceSet disconnectedResourceSet, Resource destination,
			ConflictResolution conflictResolution)
		{
			using (ResourceReferenceService.UseProvider(new CachedResourceReferenceProvider()))
			{
				SetCreatedModifiedBy(disconnectedResourceSet);

				var result = _copyResourceTransaction.Process(disconnectedResourceSet, destination, conflictResolution);

				return new ImportResult(result.ResourceSet.AllResources.Select(r => new ResourceReference<Resource>(r)).ToList(),
					result.OldToNewResourceIdMap);
			}
		}

		public byte[] Export(IPreparedResourceSet preparedResourceSet, bool isSystemExport, ExportVersion exportVersion)
		{
			var disconnectedResourceSet = new DisconnectedResourceSet(preparedResourceSet);

			var resourceExporter = new ResourceExporter(_zippedXmlDisconnectedResourceSetSerializer,
				_sensitiveInfoCleaner);
			return resourceExporter.Export(disconnectedResourceSet, isSystemExport, exportVersion);
		}

		public TryImportResult TryImport(DisconnectedResourceSet disconnectedResourceSet, Folder destination)
		{
			if (destination.IsSystemContent)
			{
				return new TryImportResult(InsertionResult.DestinationIsSystemContent);
			}

			// Support and system users may still import into read-only destinations.
			if (destination.IsReadOnly && !User.IsSupportOrSystemUser(User.CurrentUser))
			{
				return new TryImportResult(InsertionResult.DestinationIsReadOnlyContent);
			}

			if (!SecurityService.CanImport(destination, User.CurrentUser))
			{
				return new TryImportResult(InsertionResult.NoRequiredPermissions);
			}

			using (ResourceReferenceService.UseProvider(new CachedResourceReferenceProvider()))
			{
				// This runs before the conflict check, so conflicts are computed on the set as
				// this call leaves it.
				SupportingResourcesResolver.RemoveAndLinkSupportingResourcesAlreadyInPersistence(disconnectedResourceSet, destination);

				if (disconnectedResourceSet.GetConflicts(destination).Any())
				{
					return new TryImportResult(InsertionResult.ResourcesExistWithSameName);
				}

				// Conflicts were already ruled out above, so Abort is the resolution passed on.
				var importResult = Import(disconnectedResourceSet, destination, ConflictResolution.Abort);

				return new TryImportResult(InsertionResult.Successful, importResult.ImportedResources);
			}
		}

		private static void SetCreatedModifiedBy(DisconnectedResourceSet disconnectedResourceSet)
		{
			disconnectedResourceSet.AllResources.ForEach(r =>
			{
				// CreatedBy is overwritten only when the resource has no solution name, while
				// ModifiedBy is always overwritten and UserModified is cleared.
				if (r.Properties.SolutionName.IsNullOrEmpty())
				{
					r.Properties.CreatedBy = GetModifiedByUser();
				}
				r.Properties.ModifiedBy = GetModifiedByUser();
				r.Properties.UserModified = false;
			});
		}

		private static User GetModifiedByUser()
		{
			// In a system context whose current user is internal, the shared system user is
			// recorded; otherwise the current user, which may be null, is used.
			if (User.CurrentUserIsSystem && (User.CurrentUser?.IsInternalUser ?? false))
			{
				return InternalUsers.SystemUser;
			}
			return User.CurrentUser;
		}
	}
}
