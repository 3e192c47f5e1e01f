/*
 * Read-only UI view of a resource's properties, giving its Id and the default-culture value of its
 * localized name, both read from the wrapped properties on every access.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models.CommonPipelineDefinition;

[UsedInTypeScript]
[SuppressMessage("ReSharper", "NotAccessedField.Local")]
public class CommonPipelineDefinitionPropertiesViewModel
{
    private readonly ResourceProperties _properties;

    public CommonPipelineDefinitionPropertiesViewModel(ResourceProperties properties)
    {
        _properties = properties;
    }

    public Guid Id => _properties.Id;
    public string Name => _properties.Name.DefaultCultureValue;
}
