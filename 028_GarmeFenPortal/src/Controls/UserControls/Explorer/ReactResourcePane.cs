/*
 * Resource pane that renders as a client React component rather than a server control tree. The
 * component receives the referenced resource's id and type name, serialized to JSON through
 * PelvazoToClientJson.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls.UserControls.Explorer {
	public class ReactResourcePane : ResourcePane {

		public ReactResourcePane(IResourceReference resourceReference, ResourceControlType viewMode) : base(resourceReference, viewMode) { }

		public override PanedControl CreateControlInstance(System.Web.UI.TemplateControl container, String id) {
			// A new control is created for each call, with the given id and props taken from the
			// pane's current ResourceReference.
			return new ReactPaneControl() {
				NamespacedComponent = "Pelvazo.ReactResourceView", ID = id, PropsJson = new ReactResourceViewProps(ResourceReference.Id, ResourceReference.ResourceTypeName).PelvazoToClientJson()
			};
		}
	}

    [UsedInTypeScript]
    public record ReactResourceViewProps(Guid ResourceId, String ResourceTypeName);
}
