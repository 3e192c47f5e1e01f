/*
 * Creates a ModelViewModel for a given model resource, passing along the time zone, solution
 * access, OData URL resolver and user services it holds. Callers therefore supply only the
 * resource, and each call returns a new instance.
 */
using GarmeFen.Core;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models;

public class ModelViewModelFactory : IModelViewModelFactory
{
    private readonly ITimeZoneProvider timeZoneProvider;
    private readonly IReadOnlySolutionAccess solutionAccess;
    private readonly IModelODataUrlResolver modelODataUrlResolver;
    private readonly IUserProvider user;

    public ModelViewModelFactory(ITimeZoneProvider timeZoneProvider,
        IReadOnlySolutionAccess solutionAccess,
        IModelODataUrlResolver modelODataUrlResolver,
        IUserProvider user)
    {
        this.timeZoneProvider = timeZoneProvider;
        this.solutionAccess = solutionAccess;
        this.modelODataUrlResolver = modelODataUrlResolver;
        this.user = user;
    }

    public ModelViewModel Create(ModelResource modelResource)
    {
        return new ModelViewModel(modelResource, timeZoneProvider, solutionAccess, modelODataUrlResolver, user);
    }
}
