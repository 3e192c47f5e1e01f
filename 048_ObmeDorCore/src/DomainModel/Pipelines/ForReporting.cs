using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Should this pipeline be loaded for reporting?
    /// </summary>
    public class ForReporting : TypedBool
    {
        /// <inheritdoc />
        public ForReporting(bool value) : base(value)
        {
        }
    }
}
