/*
 * Exposes a solution module's name, its description and the names of the pipelines in it. The
 * pipeline list is asked from the provider each time the property is read.
 */
namespace ObmeDor.UI.Models;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Solution;

[UsedInTypeScript]
public class SolutionModuleViewModel
{
    private readonly SolutionModule module;
    private readonly ISolutionModulePipelinesProvider solutionModulePipelinesProvider;

    public SolutionModuleViewModel(SolutionModule module, ISolutionModulePipelinesProvider solutionModulePipelinesProvider)
    {
        this.module = module;
        this.solutionModulePipelinesProvider = solutionModulePipelinesProvider;
    }

    public string Name => module.Name;

    public string Description => module.Description;

    /// <summary>
    /// Nothing is cached here; each read calls the provider again and maps each pipeline's
    /// default-culture name.
    /// </summary>
    public IEnumerable<string> PipelineNames =>
        solutionModulePipelinesProvider.GetPipelinesInModule(module).Select(p => p.Name.DefaultCultureValue);
}
