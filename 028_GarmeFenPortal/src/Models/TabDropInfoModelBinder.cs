/*
 * Binds a TabDropInfo request value by parsing its string as client JSON; registered once as an
 * ITypedModelBinder.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core.Model;

namespace GarmeFen.Portal.Models
{
	[SingleInstance(As = new[] { typeof(ITypedModelBinder) })]
	public class TabDropInfoModelBinder : StringParsingTypedModelBinder<TabDropInfo>
	{
		protected override TabDropInfo Parse(string value)
		{
			return value.PelvazoFromClientJson<TabDropInfo>();
		}
	}
}
