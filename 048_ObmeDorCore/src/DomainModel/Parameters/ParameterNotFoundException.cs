using System;

namespace ObmeDor.Core.DomainModel.Parameters
{
    /// <summary>
    ///     The exception that is thrown when a <see cref="Parameter" /> was not found in the deployed data source.
    /// </summary>
    public class ParameterNotFoundException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of <see cref="ParameterNotFoundException" />.
        /// </summary>
        /// <param name="parameterName"></param>
        public ParameterNotFoundException(string parameterName)
            : base($"The parameter \"{parameterName}\" could not be found") { }
    }
}
