using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Should the pipeline's key be enforced as unique in the warehouse?
    /// </summary>
    public class EnforceUniqueness : TypedBool
    {
        public EnforceUniqueness(bool value) : base(value)
        {
        }
    }
}
