/*
 * Holds the shared state that import stages read and write, and walks an ordered list of
 * ImportStage values while reporting progress. RemainingStages advances a cursor lazily, so each
 * stage becomes current as it is yielded, and CurrentProgress reads that same cursor.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class ImportPipeline : IImportPipeline, IProvidesProgress
    {
        private readonly List<ImportStage> _stages;
        private int _nextStageIndex;

        public ImportPipeline(Import import, IEnumerable<ImportStage> stages)
        {
            _stages = stages.ToList();
            Import = import;
        }

        public Import Import { get; private set; }
        public DisconnectedResourceSet DisconnectedResourceSet { get; set; }
        public IEnumerable<IResourceReference> Resources { get; set; }
        public IEnumerable<Resource> InvalidResources { get; set; }
        public ConflictResolution? ConflictResolution { get; set; }

        /// <summary>
        /// Resumes from the stored cursor, so a second enumeration continues after the stages
        /// already yielded and does not restart.
        /// </summary>
        public IEnumerable<ImportStage> RemainingStages()
        {
            while (_nextStageIndex < _stages.Count)
            {
                _nextStageIndex++;
                yield return CurrentStage;
            }
        }

        public Progress CurrentProgress
        {
            get
            {
                // With five stages, after the third is yielded the index is 2, so progress is
                // 100*2/5 = 40. Integer division rounds down, and the list needs at least one
                // stage.
                return new Progress { PercentComplete =  100 * CurrentStageIndex / _stages.Count, Message = CurrentStage.GetLocalized()};
            }
        }

        ImportStage CurrentStage
        {
            get
            {
                return _stages[CurrentStageIndex];
            }
        }

        int CurrentStageIndex
        {
            get
            {
                return System.Math.Max(_nextStageIndex - 1, 0);
            }
        }
    }
}
