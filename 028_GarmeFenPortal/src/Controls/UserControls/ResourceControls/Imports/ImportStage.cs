/*
 * Eight pipeline steps whose display text comes from ImportText through LocalizableEnum;
 * ImportPipeline uses the current step's localized text as its progress message.
 */
using Pelvazo.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    [LocalizableEnum(typeof(ImportText))]
    public enum ImportStage
    {
        PopulateImportSet,

        EnsureNotEmptyAndValid,
            
        RemoveUnlicensed,

        RemoveInvalidResourcesForDestination,

        TryImport,

        ResolveConflictsIfNecessary,

        BuildImportUpgradeReport,

        CompleteImport
    }
}
