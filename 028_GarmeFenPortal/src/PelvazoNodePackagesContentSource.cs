/*
 * Registers one shared content source that maps the @pelvazo npm package folder to its location
 * under Content at run time.
 */
using Autofac.AttributeExtensions;

using Pelvazo.Web.Core;

namespace GarmeFen.Portal;

[SingleInstance(As = [typeof(IContentSource)])]
public class PelvazoNodePackagesContentSource : IContentSource
{
	public const string PelvazoPackageScope = "@pelvazo";
	public string BasePath => "node_modules/@pelvazo";
	public string RuntimePath => "Content/node_modules/@pelvazo";
}
