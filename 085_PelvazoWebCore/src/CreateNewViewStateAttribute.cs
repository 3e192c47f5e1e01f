/*
 * A marker attribute with no data that can only be placed on methods.
 */
namespace Pelvazo.Web.Core {
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class CreateNewViewStateAttribute : System.Attribute { }
}
