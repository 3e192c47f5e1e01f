using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IImportPipeline
    {
        /// <summary>
        /// Stages share their work through these properties, and each stage reads what earlier
        /// stages set.
        /// </summary>
        Import Import { get; }

        // These two go away after I send the content off to the repo
        DisconnectedResourceSet DisconnectedResourceSet { get; set; }
        IEnumerable<IResourceReference> Resources { get; set; }
        IEnumerable<Resource> InvalidResources { get; set; }
        ConflictResolution? ConflictResolution { get; set; }
    }
}
