/*
 * Binds request strings to IResourcePath values by parsing them with the path encoder, using
 * ResourcePath.Empty as the default; Autofac registers a single instance as ITypedModelBinder.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Model;

namespace GarmeFen.Portal.Models;

[SingleInstance(As = [typeof(ITypedModelBinder)])]
public class ResourcePathModelBinder(IResourcePathEncoder resourcePathEncoder) : StringParsingTypedModelBinder<IResourcePath>
{
    private IResourcePathEncoder _resourcePathEncoder = resourcePathEncoder;

    protected override object DefaultValue => ResourcePath.Empty;

    protected override IResourcePath Parse(string value) => _resourcePathEncoder.ParsePath(value);
}
