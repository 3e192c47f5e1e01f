/*
 * Routes a domain reference state to one of three callbacks, chosen by which reference-state
 * interface its runtime type implements, so callers handle pipeline, data source and process
 * script references in one expression.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel
{
    public static class DomainReferenceStateExtensions
    {
        public static T Match<T>(this IDomainReferenceState domainReferenceState,
            [InstantHandle] Func<IPipelineReferenceState, T> pipeline,
            [InstantHandle] Func<IDataSourceReferenceState, T> dataSource,
            [InstantHandle] Func<IMutableProcessScriptReferenceState, T> processScript)
        {
            // Cases are tested top to bottom, so a state that implements several of these
            // interfaces goes to the first match. Pipeline wins over process script, and process
            // script wins over data source. Null or any other type throws
            // ArgumentOutOfRangeException.
            switch (domainReferenceState)
            {
                case IPipelineReferenceState dp:
                    return pipeline(dp);
                case IMutableProcessScriptReferenceState ds:
                    return processScript(ds);
                case IDataSourceReferenceState ps:
                    return dataSource(ps);
                default:
                    throw new ArgumentOutOfRangeException(nameof(domainReferenceState));
            }
        }
    }
}
