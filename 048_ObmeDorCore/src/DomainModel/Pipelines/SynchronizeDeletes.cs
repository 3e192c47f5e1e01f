using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Should deletes in the source be carried over to the pipeline's tables?
    /// </summary>
    public class SynchronizeDeletes : TypedBool
    {
        public SynchronizeDeletes(bool value) : base(value)
        {
        }
    }
}
