/*
 * Specializes the shared specific-model folder creator for the common data definitions folder. It
 * supplies a fixed intra-model id and a localized default folder name, and passes the folder
 * creator and model resource unchanged to the base.
 */
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    public class CommonDataDefinitionsFolderCreator : SpecificModelFolderCreator, ICommonDataDefinitionsFolderCreator
    {
        private const string CommonDataDefinitionsFolderIntraModelId = "CDM 468F98AB-C583-4863-BD2B-E1FE0A27AB9A";

        public CommonDataDefinitionsFolderCreator(IModelFolderCreator modelFolderCreator, IModelResource modelResource) :
            base(modelFolderCreator, modelResource)
        {
        }

        protected override string IntraModelId => CommonDataDefinitionsFolderIntraModelId;
        protected override string DefaultFolderName => ModelText.CommonDataDefinitionsFolderName;
    }
}
