using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// Shared state passed between import stages. Each stage reads or sets the properties below.
    /// </summary>
    public interface IImportPipeline : IProvidesProgress
    {
        /// <summary>
        /// The import session (i.e. the file)
        /// </summary>
        Import Import { get; }

        /// <summary>
        /// Represents the result of a trial import. The default destination has been set at this point
        /// </summary>
        DisconnectedResourceSet DisconnectedResourceSet { get; set; }

        /// <summary>
        /// The resources that are to be conflict resolved
        /// </summary>
        IEnumerable<IResourceReference> Resources { get; set; }

        /// <summary>
        /// The strategy to use when resolving conflicts
        /// </summary>
        ConflictResolution? ConflictResolution { get; set; }

        /// <summary>
        /// The result of a conflict resolved import so that the UI can decide how to message any remaining invalid resources
        /// </summary>
        IEnumerable<Resource> InvalidResources { get; set; }

        /// <summary>
        /// Stages not yet run, in the order they are to run.
        /// </summary>
        IEnumerable<ImportStage> RemainingStages();
    }
}
