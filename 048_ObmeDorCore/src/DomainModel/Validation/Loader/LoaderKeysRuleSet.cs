/*
 * Assembles the loader key validation rules. LoaderKeysRuleSet narrows the context to the
 * pipeline's first step and yields the primary-key-exists rule. It then appends the rules from
 * LoaderPrimaryKeyColumnRuleSet, which narrows the context further to the staging schema column
 * for the loader's primary key id. Both classes carry the SingleInstance attribute and keep no
 * per-call state.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    [SingleInstance]
    public class LoaderPrimaryKeyColumnRuleSet
    {
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext)
        {
            // The with expression produces a modified copy, so the caller's context keeps its
            // original Column.
            validationContext = validationContext with {
                Column = validationContext.Pipeline.Loader.PrimaryKeyColumnId.Safe(id =>
                    validationContext.Pipeline.Loader.StagingSchema[id])
            };

            yield return new LoaderAdditionalKeyColumnExistsValidationRule(validationContext);
        }
    }
    [SingleInstance]
    public class LoaderKeysRuleSet
    {
        private readonly LoaderPrimaryKeyColumnRuleSet _loaderPrimaryKeyColumnRuleSet;

        public LoaderKeysRuleSet(LoaderPrimaryKeyColumnRuleSet loaderPrimaryKeyColumnRuleSet)
        {
            _loaderPrimaryKeyColumnRuleSet = loaderPrimaryKeyColumnRuleSet;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext)
        {
            // First throws if the pipeline has no steps. Because the method is an iterator, that
            // happens on the first enumeration, not when GetRules is called.
            validationContext = validationContext with {
                Step = validationContext.Pipeline.Steps.First()
            };

            yield return new LoaderPrimaryKeyColumnExistsValidationRule(validationContext);

            foreach (var rule in _loaderPrimaryKeyColumnRuleSet.GetRules(validationContext))
            {
                yield return rule;
            }
        }
    }
}
