/*
 * Supplies the process scripts folder for a model. The inherited CreateFolder asks the model
 * folder creator for the folder keyed by the fixed id below, with the localized scripts folder
 * name as the default.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Helper {
    public class ProcessScriptsFolderCreator
        : SpecificModelFolderCreator, IProcessScriptsFolderCreator
    {
        /// <summary>
        /// This key identifies the folder within the model, so changing it would stop lookups from
        /// matching folders stored under the old value.
        /// </summary>
        internal const string ProcessScriptsFolderIntraModelId
            = "Scripts 83A447E6-1549-11E5-A472-1C4F2BCBFA65";

        public ProcessScriptsFolderCreator(
            IModelFolderCreator modelFolderCreator,
            IModelResource modelResource)
            : base(modelFolderCreator, modelResource)
        { }

        protected override string IntraModelId
            => ProcessScriptsFolderIntraModelId;

        protected override string DefaultFolderName
            => ProcessScriptText.ScriptsFolderName;
    }
}
