/*
 * A view model field with a settable query parameter, marked as used in TypeScript.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.QueryDesign
{
	[UsedInTypeScript]
	public interface IParameterizableFieldViewModel
	{
		QueryParameterViewModel Parameter { get; set; }
	}
}
