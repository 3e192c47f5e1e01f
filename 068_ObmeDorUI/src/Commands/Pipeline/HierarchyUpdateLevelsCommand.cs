/*
 * Replaces the levels of one dimension hierarchy in a pipeline resource's analytics. Each level
 * view model becomes a level pairing its id with the attribute id from ToAttributeId. The change
 * runs inside the validation runner, and Revert throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class HierarchyUpdateLevelsCommand : ICommand
{
    private readonly PipelineResource _pipeline;
    private readonly IValidationRunner _validationRunner;

    public HierarchyUpdateLevelsCommand(
        PipelineResource pipeline,
        IValidationRunner validationRunner)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
    }

    public HierarchyId HierarchyId { get; set; }

    public List<LevelAttributeViewModel> Levels { get; set; }

    public void Execute() =>
        _validationRunner.RunAndValidate(() =>
        {
            Hierarchy.SetLevels(Levels.Select(l =>
                new HierarchyLevel(l.Id, l.ToAttributeId())));
        });

    public void Revert()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Single throws when zero or several hierarchies have HierarchyId. The property is read before
    /// SetLevels runs, so an unknown id fails Execute before any level changes.
    /// </summary>
    private IHierarchyAnalytics Hierarchy =>
        _pipeline.Data.Analytics.DimensionHierarchies.Single(h => h.Id == HierarchyId);
}
