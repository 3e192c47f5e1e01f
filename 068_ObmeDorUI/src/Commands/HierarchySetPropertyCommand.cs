/*
 * Sets a property on the view model of a dimension hierarchy chosen by HierarchyId, wrapping both
 * the inherited execute and revert in the validation runner. The factory below finds the hierarchy
 * in the pipeline's analytics data and wraps it in a HierarchyViewModel.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class HierarchySetPropertyCommand : SetPropertyCommand<HierarchyViewModel>
{
    private readonly HierarchyViewModelFactory _viewModelFactory;
    private readonly IValidationRunner _validationRunner;

    public HierarchySetPropertyCommand(IPelvazoPropertyBinder propertyBinder, HierarchyViewModelFactory viewModelFactory, IValidationRunner validationRunner)
        : base(propertyBinder)
    {
        _viewModelFactory = viewModelFactory;
        _validationRunner = validationRunner;
    }

    public HierarchyId HierarchyId { get; set; } = null!;

    protected override HierarchyViewModel Target => _viewModelFactory.CreateViewModel(HierarchyId);

    public override void Execute() => _validationRunner.RunAndValidate(() => base.Execute());

    public override void Revert() => _validationRunner.RunAndValidate(() => base.Revert());
}

public class HierarchyViewModelFactory(PipelineResource pipeline)
{
    public HierarchyViewModel CreateViewModel(HierarchyId hierarchyId)
    {
        // FirstOrDefault takes the first hierarchy whose id matches, so with duplicates only the
        // first is used; no match gives null and the ArgumentException below.
        var hierarchy = pipeline.Data.Analytics.DimensionHierarchies.FirstOrDefault(h => h.Id == hierarchyId);
        if (hierarchy is null)
        {
            throw new ArgumentException("Hierarchy with the given ID was not found", nameof(hierarchyId));
        }

        return new HierarchyViewModel(hierarchy);
    }
}
