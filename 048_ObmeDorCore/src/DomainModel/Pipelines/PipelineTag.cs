/*
 * Gives pipeline tag strings their own type built on TypedString.
 */
using Pelvazo.Primitives;
namespace ObmeDor.Core.DomainModel.Pipelines;

public class PipelineTag : TypedString
{
    public PipelineTag(string value) : base(value)
    {
    }
}
