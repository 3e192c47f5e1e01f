using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    /// <summary>
    ///     Defines rules applicable to <see cref="IFromDataEntryLoader" />s.
    /// </summary>
    public interface IFromDataEntryLoaderRuleSet
    {
        /// <summary>
        /// Returns rules for a loader whose rows are entered by hand rather than read from a
        /// source.
        /// </summary>
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDataEntryLoader loader);
    }
}
