/*
 * Registered as a single instance of itself, it fulfils IStepFactory by creating history steps,
 * passing the id, name and previous step straight through.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Commands;

[SingleInstance(As = [typeof(ConfiguredHistoryStepFactory)])]
public class ConfiguredHistoryStepFactory(IHistoryStepFactory historyStepFactory) : IStepFactory
{
  public IStepState CreateStep(Guid newStepId, string name, IStep? previousStep) =>
    historyStepFactory.Create(newStepId, name, previousStep);
}
