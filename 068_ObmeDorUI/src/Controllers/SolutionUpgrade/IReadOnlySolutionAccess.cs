/*
 * Manages read-only solutions: checks whether editing can be enabled or is disabled, whether a
 * user is restricted to the simple model view, and applies read-only state.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IReadOnlySolutionAccess
    {
        bool SolutionEditingCanBeEnabled(ResourceProperties modelProperties, User user);
        bool ModelRestrictedToSimpleModelView(ResourceProperties resourceProperties, User user);
        /// <summary>
        /// The two overloads apply the read-only flag starting from a folder root or from a model
        /// resource.
        /// </summary>
        void ApplyReadOnlyToSolution(Folder root, bool readOnly);
        void ApplyReadOnlyToSolution(ModelResource modelResource, bool readOnly);
        bool SolutionEditingIsDisabled(ResourceProperties resourceProperties);
    }
}
