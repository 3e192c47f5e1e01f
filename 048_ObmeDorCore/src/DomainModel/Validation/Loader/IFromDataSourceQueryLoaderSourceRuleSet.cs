/*
 * Returns the validation rules for an IFromDataSourceQueryLoader. Besides the validation context
 * and the loader, it takes a parameter resolver and a cancellation token that lets the caller
 * abandon the request.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    ///     Defines rules applicable to <see cref="IFromDataSourceQueryLoader" />s.
    /// </summary>
    public interface IFromDataSourceQueryLoaderSourceRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDataSourceQueryLoader loader, IParameterResolver parameterResolver, CancellationToken cancellationToken);
    }
}
