using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Parameters
{
    /// <summary>
    ///     Represents the id of a <see cref="Parameter" />
    /// </summary>
    public class ParameterId : TypedGuid
    {
        /// <inheritdoc />
        public ParameterId(Guid value)
            : base(value) { }

        /// <summary>
        ///     Generates a new random id
        /// </summary>
        /// <returns></returns>
        public static ParameterId New()
        {
            // Each call returns a fresh random id, so two parameters created this way do not share
            // an id.
            return new ParameterId(Guid.NewGuid());
        }
    }
}
