/*
 * Picks the rule set on each read of Rules. It uses the simple model view rules when the solution
 * access says the model is restricted to that view for the current user, and the full ModelRuleSet
 * rules otherwise.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;

// ReSharper disable AccessToDisposedClosure

namespace ObmeDor.UI.Models.Rules;

internal class SwitchingModelRuleSet : IRuleSet
{
    private readonly IModelResource modelResource;
    private readonly IReadOnlySolutionAccess solutionAccess;
    private readonly ModelRuleSet modelRuleSet;
    private readonly SimpleModelViewRuleSet simpleModelViewRuleSet;
    private readonly IUserProvider user;

    public SwitchingModelRuleSet(IModelResource modelResource,
        IReadOnlySolutionAccess solutionAccess,
        ModelRuleSet modelRuleSet,
        SimpleModelViewRuleSet simpleModelViewRuleSet,
        IUserProvider user
    )
    {
        this.modelResource = modelResource;
        this.solutionAccess = solutionAccess;
        this.modelRuleSet = modelRuleSet;
        this.simpleModelViewRuleSet = simpleModelViewRuleSet;
        this.user = user;
    }

    /// <summary>
    /// The check runs on every read, so a change in the restriction takes effect the next time
    /// Rules is read.
    /// </summary>
    public IEnumerable<IValidationRule> Rules => solutionAccess.ModelRestrictedToSimpleModelView(modelResource.Properties, user.User)
        ? simpleModelViewRuleSet.Rules
        : modelRuleSet.Rules;
}
