/*
 * Security view of a resource, using the resourceSecurity template and the base class's default
 * view state.
 */
namespace GarmeFen.Portal.Controls;

using Pelvazo.Web.Core.Resources;

internal class ResourceSecurityView : AngularBootstrapResourceControl
{
	protected override string TemplatePath => "resourceSecurity";

	protected override ResourceControlType ViewMode => ResourceControlType.Security;
}
