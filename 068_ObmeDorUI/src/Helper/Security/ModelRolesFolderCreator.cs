/*
 * Supplies the roles folder's fixed intra-model id and localized default name to the base
 * SpecificModelFolderCreator, through the two overrides below.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper.Security
{
    public class ModelRolesFolderCreator : SpecificModelFolderCreator, IModelRolesFolderCreator
    {
        /// <summary>
        /// The constant is internal, so other code in this assembly can recognise the roles folder
        /// by the same id.
        /// </summary>
        internal const string RolesFolderIntraModelId = "Roles 0E427F9E-D622-47C3-9C0B-4059EED0C7FC";

        public ModelRolesFolderCreator(IModelFolderCreator modelFolderCreator, IModelResource modelResource) : base(modelFolderCreator, modelResource)
        {
        }

        /// <summary>
        /// The property is static, so the name can be read without a folder creator instance.
        /// </summary>
        public static string DefaultRoleFolderName
        {
            get
            {
                return RoleText.RolesFolderName;
            }
        }

        protected override string IntraModelId
        {
            get
            {
                return RolesFolderIntraModelId;
            }
        }

        protected override string DefaultFolderName
        {
            get
            {
                return DefaultRoleFolderName;
            }
        }
    }
}
