using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// Decides whether saving a resource from its container goes through the Save As popup
    /// (name and folder) or saves in place: only types whose view allows Save As get it, on an
    /// explicit Save As and on the first save of a resource not stored yet.
    /// </summary>
    public class InteractiveResourceControlSaveAsHelper
    {
        private readonly IResourceViewIndex _resourceViewIndex;

        public InteractiveResourceControlSaveAsHelper(IResourceViewIndex resourceViewIndex)
        {
            _resourceViewIndex = resourceViewIndex;
        }

        public bool ShouldShowSaveAs(Resource resource, SaveMode saveMode)
        {
            if (!_resourceViewIndex[resource.GetType().Name].AllowSaveAs)
                return false;

            return saveMode == SaveMode.SaveAs || !resource.IsPersisted;
        }
    }
}
