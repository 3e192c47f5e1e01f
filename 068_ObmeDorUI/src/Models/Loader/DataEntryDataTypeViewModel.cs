namespace ObmeDor.UI.Models.Loader
{
  using global::ObmeDor.UI.Models.Pipeline;

  /// <summary>
  /// The field type chosen in the data-entry UI (read by DataEntryDataTypeViewModelConverter): its kind,
  /// a length for strings, and for picklists the pipeline and the kind of its values
  /// (converted by name to the domain's PicklistKind).
  /// </summary>
  public class DataEntryDataTypeViewModel
  {
    public DataEntryDataKind Type { get; set; }

    public int? Length { get; set; }

    public PipelineReferenceViewModel PicklistPipeline { get; set; }

    public Shared.PicklistKind PicklistPipelineKind { get; set; }
  }
}
