using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// One resource in a view's list of resources (an event's watched resources, a publication
    /// rule's attachments and events): its name and a remove link that raises OnRemove with the
    /// resource's id. The owner builds the list again on each request, so the ids stay stable.
    /// </summary>
    public class ResourceListItem : CompositeControl
    {
        private readonly Resource _resource;

        public event EventHandler<ResourceListItemRemoveEventArgs> OnRemove;

        public ResourceListItem(Resource resource)
        {
            _resource = resource;
            ID = "resourceListItem" + resource.Id.ToString("N");
            CssClass = "resourceListItem";
        }

        protected override HtmlTextWriterTag TagKey => HtmlTextWriterTag.Div;

        protected override void CreateChildControls()
        {
            Controls.Add(new Label { Text = System.Web.HttpUtility.HtmlEncode(_resource.Name.Value), CssClass = "resourceListItemName" });

            var remove = new LinkButton { ID = "remove", Text = "&times;", CssClass = "resourceListItemRemove", CausesValidation = false };
            remove.Click += (sender, e) => OnRemove?.Invoke(this, new ResourceListItemRemoveEventArgs(_resource.Id));
            Controls.Add(remove);
        }
    }
}
