/*
 * Names the two axes, Columns and Rows, with implicit values 0 and 1.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptEnum]
	public enum Axis
	{
		Columns,
		Rows
	}
}
