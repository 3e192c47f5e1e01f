using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Whether the pipeline's warehouse table is kept unique on its keys.
    /// </summary>
    public class EnforceUniqueness : TypedBool
    {
        public EnforceUniqueness(bool value) : base(value)
        {
        }
    }
}
