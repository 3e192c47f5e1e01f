/*
 * Name and id pair for a pipeline's cube object, such as a hierarchy.
 */
using Pelvazo.Attributes;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;
    
[UsedInTypeScript]
public record PipelineCubeObjectIdentifier(string Name, string Id);
