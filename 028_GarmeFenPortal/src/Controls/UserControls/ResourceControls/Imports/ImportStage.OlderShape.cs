/*
 * Five pipeline steps, each tied through EnumDescription to an ImportText key that names its
 * progress message. Unlike the eight-value ImportStage in the same namespace, it includes
 * SaveConnectionInformationIfNecessary.
 */
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public enum ImportStage
    {
        [EnumDescription(typeof(ImportText), "ProgressMessage_TryImport")]
        TryImport,

        [EnumDescription(typeof(ImportText), "ProgressMessage_SaveConnectionInformation")]
        SaveConnectionInformationIfNecessary,

        [EnumDescription(typeof(ImportText), "ProgressMessage_ResolveConflicts")]
        ResolveConflictsIfNecessary,
        
        [EnumDescription(typeof(ImportText), "ProgressMessage_BuildUpgradeReport")]
        BuildImportUpgradeReport,

        [EnumDescription(typeof(ImportText), "ProgressMessage_Complete")]
        CompleteImport,
        
    }
}
