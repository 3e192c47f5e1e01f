/*
 * Wraps the first step of a pipeline and uses the step's loader to pick the labels shown for it.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class InitialStepViewModel : StepViewModel
{
    private readonly ILoader _loader;

    public InitialStepViewModel(IStep step, ILoader loader)
        : base(step)
    {
        _loader = loader;
    }

    /// <summary>
    /// Only the second and sixth loader alternatives give a caption override, which is the Sql
    /// text. These are the same alternatives that LoaderName labels SourceSql and WarehouseSql.
    /// Every other alternative gives null.
    /// </summary>
    public string? ColumnCaptionOverride => _loader.Match<string?>(
        _ => null,
        _ => LoaderText.Sql,
        _ => null,
        _ => null,
        _ => null,
        _ => LoaderText.Sql);

    /// <summary>
    /// Each of the six Match handlers maps one loader alternative to its own label, in the same
    /// order as ColumnCaptionOverride.
    /// </summary>
    public string LoaderName => _loader.Match<string>(
        _ => LoaderText.SourceTable,
        _ => LoaderText.SourceSql,
        _ => LoaderText.DateSettings,
        _ => LoaderText.DataEntry,
        _ => LoaderText.FromPipeline,
        _ => LoaderText.WarehouseSql);

    public override StepType Kind => StepType.Initial;
}
