using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Parameters
{
    /// <summary>
    /// Typed name of a model parameter, as written in tokens and filters.
    /// </summary>
    public class ParameterName : TypedString
    {
        public ParameterName(string value)
            : base(value) { }
    }
}
