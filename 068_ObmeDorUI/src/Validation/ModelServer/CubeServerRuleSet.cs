namespace ObmeDor.UI.Validation.ModelServer
{
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Core.Analytics;
    using Core.DomainModel.Validation;
    using Core.DomainModel.Validation.ModelServers;

    /// <summary>
    /// The cube server's rules: its connection was tested, succeeded and is fresh, then the rules the
    /// server itself supplies, all reported against one context.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICubeServerRuleSet) })]
    internal class CubeServerRuleSet : ICubeServerRuleSet
    {
        public IEnumerable<IValidationRule> Rules(ICubeServer cubeServer)
        {
            var validationContext = new ValidationContext();
            yield return new CubeConnectionWasSuccessfulValidationRule(validationContext, cubeServer);
            yield return new CubeConnectionWasTestedValidationRule(validationContext, cubeServer);
            yield return new CubeConnectionStatusIsFreshValidationRule(validationContext, cubeServer);

            foreach (var pluginRule in cubeServer.RuleSet.Rules.Select(r => new PluginValidationRuleWrapper(r, validationContext)))
            {
                yield return pluginRule;
            }
        }
    }
}
