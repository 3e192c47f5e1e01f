/*
 * Returns the validation rules for an IFromDataSourceTableLoader. Like the query-loader rule set,
 * it takes the validation context, a parameter resolver and a cancellation token along with the
 * loader.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    ///     Defines rules applicable to <see cref="IFromDataSourceTableLoader" />s.
    /// </summary>
    public interface IFromDataSourceTableLoaderSourceRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDataSourceTableLoader loader, IParameterResolver parameterResolver, CancellationToken cancellationToken);
    }
}
