/*
 * Creates module view models, passing the same injected pipelines provider to each one so each can
 * look up its pipelines later.
 */
namespace ObmeDor.UI.Models;

using System.Diagnostics.CodeAnalysis;
using Controllers.Helper.Solution;
using Solution;

[SuppressMessage("ReSharper", "UnusedType.Global", Justification = "Injected by Unity")]
public class SolutionModuleViewModelFactory
{
    private readonly ISolutionModulePipelinesProvider solutionModulePipelinesProvider;

    public SolutionModuleViewModelFactory(ISolutionModulePipelinesProvider solutionModulePipelinesProvider)
    {
        this.solutionModulePipelinesProvider = solutionModulePipelinesProvider;
    }

    public SolutionModuleViewModel Create(SolutionModule solutionModule) => new(solutionModule, solutionModulePipelinesProvider);
}
