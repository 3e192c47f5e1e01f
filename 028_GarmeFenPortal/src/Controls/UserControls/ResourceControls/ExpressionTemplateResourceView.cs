/*
 * Registers one shared view for ExpressionTemplate resources under both resource view interfaces,
 * supplying its style sheets, design control path and default icon, and advertising only the View
 * mode. Saving and save-as are always reported as allowed, and the icon and menu level are fixed
 * values that ignore the resource properties passed in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class ExpressionTemplateResourceView :
        InteractiveResourceView<ExpressionTemplate>,
        IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets => ExpressionTemplateView.StyleSheets;
        public override IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.View };

        public override string DesignUserControlPath => Portal.Controls.ResourceControl.ResourceControlPath("ExpressionTemplates/ExpressionTemplateView.ascx");
        protected override ContentPath DefaultIconPath => ExpressionTemplateView.DefaultIconPath;

        public bool CanSave => true;

        public bool AllowSaveAs => true;

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // The selection entry exists only while the function-editing switch is on;
                // otherwise the sequence is empty and the view is offered under no selection
                // category.
                if (ResourceSwitch.FunctionEditing.Enabled)
                {
                    yield return new ResourceSelectionItem(this, ResourceCategory.Elements, ResourceSelectionDisplayTargets.All, 200);
                }
            }
        }

        public IconName IconName(ResourceProperties resourceProperties) => Pelvazo.Web.Core.IconNames.Function;

        public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
    }
}
