/*
 * Converts the outcome of an import attempt into a response object for the client. The four
 * possible outcomes are a finished import, an import ready to continue, a failed one or a name
 * conflict. Static factories build every instance, so callers never set Status directly. Success
 * serializes three providers keyed on the same state pocket key, so later requests can find the
 * stored import again. FromException turns pipeline exceptions into Error or Warning responses
 * with a default title. ConflictImportResponse adds whether the existing resources can be replaced
 * and the conflicting paths.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class AttemptImportResponse
    {
        /// <summary>
        /// Status, Title and Message have protected setters so ConflictImportResponse can fill them
        /// in its own object initializer. FolderId and Step are private, so only the factories in
        /// this class set them, and conflict responses keep null and zero.
        /// </summary>
        public AttemptImportStatus Status { get; protected set; }

        /// <summary>
        /// The title of the error, warning, or conflict message box.  If not set, the default is used.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// The message of the error, warning, or conflict message box.  If not set, the default is used.
        /// </summary>
        public string Message { get; protected set; }

        public string CubeMappingProvider { get; protected set; }

        public string ValidateResourceProvider { get; protected set; }

        public string PromptOnImportResourceProvider { get; protected set; }

        public string MissingMembersProvider { get; protected set; }

        public Guid? FolderId { get; private set; }
        public int Step { get; private set; }

        /// <summary>
        /// These flags have public setters. Of the four, the factories here set only
        /// ReportingFeatureLicensed, on the success path, so the others stay false until a caller
        /// assigns them.
        /// </summary>
        public bool HasConnections { get; set; }
        public bool HasMissingConnections { get; set; }

        public bool HasMissingReferences { get; set; }
        public bool ReportingFeatureLicensed { get; set; }

        public static AttemptImportResponse Complete(GarmeFen.Resources.ImportExport.Import import)
        {
            // Complete carries only the folder and last visited step, with no provider JSON, so
            // the client gets just enough to leave the import.
            return new AttemptImportResponse { Status = AttemptImportStatus.Complete, FolderId = import.ParentId, Step = import.LastVisitedStep };
        }

        public static AttemptImportResponse Success(GarmeFen.Resources.ImportExport.Import import, string statePocketKey)
        {
            return CreateAttemptImportResponse(import, statePocketKey);
        }

        private static AttemptImportResponse CreateAttemptImportResponse(GarmeFen.Resources.ImportExport.Import import, string statePocketKey)
        {
            // All three providers share one state pocket key and are each serialized with
            // LegacyToJson. This gives the client three JSON strings that resolve back to the same
            // stored import. CubeMappingProvider is left null here.
            return new AttemptImportResponse
            {
                Status = AttemptImportStatus.Success, 
                FolderId = import.ParentId,
                ValidateResourceProvider = new ValidateImportResourcesProvider(statePocketKey).LegacyToJson(),
                PromptOnImportResourceProvider = new PromptOnImportResourcesFromImportProvider(statePocketKey).LegacyToJson(),
                MissingMembersProvider = new ImportMissingMembersProvider(statePocketKey).LegacyToJson(),
                Step = import.LastVisitedStep,
                ReportingFeatureLicensed = LicensedFeaturesProvider.Instance.IsLicensed("Feature.Reporting")
            };
        }

        public static AttemptImportResponse FromException(Exception ex)
        {
            // Critical exceptions map to Error and noncritical ones to Warning. An exception's own
            // Title wins over the default Label_CannotImport. Any other exception still becomes
            // Error, with the default title and the raw exception message.
            return ex switch
            {
                CriticalImportException cEx => new AttemptImportResponse { Status = AttemptImportStatus.Error, Title = cEx.Title ?? ImportText.Label_CannotImport, Message = cEx.Message },
                NoncriticalImportException ncEx => new AttemptImportResponse { Status = AttemptImportStatus.Warning, Title = ncEx.Title ?? ImportText.Label_CannotImport, Message = ncEx.Message },
                _ => new AttemptImportResponse { Status = AttemptImportStatus.Error, Title = ImportText.Label_CannotImport, Message = ex.Message }
            };
        }
    }

    public class ConflictImportResponse : AttemptImportResponse
    {
        public bool CanReplace { get; protected set; }

        /// <summary>
        /// Gets or sets the resource paths that would be conflicting with this import.
        /// </summary>
        public IEnumerable<string> ResourcePaths { get; protected set; }

        internal static ConflictImportResponse FromException(ConflictImportException ex)
        {
            // The resource-exists title is only a fallback when the exception has no Title.
            // CanReplace and the paths are copied as they are.
            return new ConflictImportResponse
            {
                Status = AttemptImportStatus.Conflict,
                Title = ex.Title ?? ModalPopupText.MessageBoxTitle_ResourceExists,
                Message = ex.Message,
                CanReplace = ex.CanReplace,
                ResourcePaths = ex.ResourcePaths
            };
        }
    }
}
