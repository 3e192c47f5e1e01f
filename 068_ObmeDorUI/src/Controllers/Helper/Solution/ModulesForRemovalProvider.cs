/*
 * Works out which modules of the solution's model resource should be removed. The list is built
 * once, on the first read of ModulesForRemoval, through a Lazy. A module is kept when the
 * required-modules provider lists it. Otherwise it is removed when it is shown in solution
 * deployment, or when no resource required by the selected modules carries a tag equal to its
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ModulesForRemovalProvider : IModulesForRemovalProvider
{
    private readonly ISolutionModelResources _solutionModelResources;
    private readonly ISolutionResourcesForSelectedModules _solutionResourcesForSelectedModules;
    private readonly IRequiredModulesProvider _requiredModulesProvider;

    public ModulesForRemovalProvider(
        ISolutionModelResources solutionModelResources,
        ISolutionResourcesForSelectedModules solutionResourcesForSelectedModules,
        IRequiredModulesProvider requiredModulesProvider)
    {
        _solutionModelResources = solutionModelResources;
        _solutionResourcesForSelectedModules = solutionResourcesForSelectedModules;
        _requiredModulesProvider = requiredModulesProvider;
        // The lazy holds off the build until first access. From then on the same sequence object
        // is returned, with the tag set fixed at that moment, although the Where/Select over
        // modules stays deferred.
        _modulesToRemoveLazy = new Lazy<IEnumerable<SolutionModule>>(BuildModulesForRemoval);
    }

    public IEnumerable<SolutionModule> ModulesForRemoval => _modulesToRemoveLazy.Value;

    private bool ShouldRemove(ModelModuleInfo module, ISet<string> requiredResourcesTags)
    {
        return !ShouldBeDeployed(module) && ShouldRemoveOptionalModule(module, requiredResourcesTags);
    }

    private static bool ShouldRemoveOptionalModule(ModelModuleInfo module, ISet<string> requiredResourcesTags)
    {
        // Example: a hidden module named Sales is kept when some required resource has the tag
        // Sales, and is removed otherwise. For a shown module this method returns true.
        return module.ShowInSolutionDeployment || !requiredResourcesTags.Contains(module.Name);
    }

    private bool ShouldBeDeployed(ModelModuleInfo module)
    {
        // Membership is checked with Contains on a freshly built SolutionModule, so the result
        // depends on how SolutionModule compares instances.
        return _requiredModulesProvider.Modules.Contains(CreateSolutionModuleFromModelModule(module));
    }

    private readonly Lazy<IEnumerable<SolutionModule>> _modulesToRemoveLazy;

    private IEnumerable<SolutionModule> BuildModulesForRemoval()
    {
        var modules = _solutionModelResources.ModelResource.Modules;

        // Gathers every tag from every required resource's properties into one set, so the
        // per-module name lookup is fast.
        var requiredResourcesTags = _solutionResourcesForSelectedModules.AllRequiredResources
            .Select(r => r.Properties).SelectMany(r => r.TagList).Distinct().ToHashSet();

        return modules.Where(m => ShouldRemove(m, requiredResourcesTags)).Select(CreateSolutionModuleFromModelModule);
    }

    private static SolutionModule CreateSolutionModuleFromModelModule(ModelModuleInfo modelModuleInfo)
    {
        return new SolutionModule(modelModuleInfo.Name, modelModuleInfo.Description, modelModuleInfo.ShowInSolutionDeployment);
    }
}
