/*
 * Builds a function help URL string from a template resource.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls;

public interface IFunctionHelpUrlBuilder
{
	string Build(Resource templateResource);
}
