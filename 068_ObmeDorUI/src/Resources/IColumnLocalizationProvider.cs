/*
 * Yields localizable strings for one column within a pipeline.
 */
namespace ObmeDor.UI.Resources;

public interface IColumnLocalizationProvider
{
    IEnumerable<GarmeFen.Core.Localization.LocalizableString> LocalizableStrings(
        Core.DomainModel.Pipelines.IPipeline pipeline, Core.Relational.IColumn column);
}
