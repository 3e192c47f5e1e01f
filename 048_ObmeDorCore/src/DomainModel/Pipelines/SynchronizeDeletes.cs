using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Whether rows deleted in the source are also deleted from the pipeline's warehouse table when
    /// it is loaded incrementally.
    /// </summary>
    public class SynchronizeDeletes : TypedBool
    {
        public SynchronizeDeletes(bool value) : base(value)
        {
        }
    }
}
