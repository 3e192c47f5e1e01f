/*
 * Builds a domain data entry type from a data-type view model. The kind is mapped first. Only
 * String keeps a length, and only Picklist gets picklist details. The picklist's pipeline
 * reference is looked up through the injected pipeline provider.
 */
namespace ObmeDor.UI.Models.Loader
{
  using System;
  using global::GarmeFen.Core.Persistence;
  using global::ObmeDor.Core.DomainModel;
  using global::ObmeDor.Core.DomainModel.Pipelines;
  using global::ObmeDor.Core.DomainModel.Pipelines.Loaders;
  using global::ObmeDor.UI.Helper;
  using global::ObmeDor.UI.Resources.DomainReferences;
  using global::Pelvazo.Text;

  public class DataEntryDataTypeViewModelConverter : IDataEntryDataTypeViewModelConverter
  {
    private readonly IPipelineProvider _pipelineProvider;

    public DataEntryDataTypeViewModelConverter(IPipelineProvider pipelineProvider)
    {
      _pipelineProvider = pipelineProvider;
    }

    public DataEntryDataType ToDataEntryDataType(DataEntryDataTypeViewModel dataType)
    {
      // Throws ArgumentOutOfRangeException here for an undefined Type value, before any case is
      // chosen.
      var dataEntryKind = dataType.Type.ToDataEntryKind();

      switch (dataEntryKind)
      {
        case DataEntryKind.String:
          return new DataEntryDataType(dataEntryKind, dataType.Length, null);
        case DataEntryKind.Picklist:
          // The picklist kind is converted by name into PicklistKind, and the length is dropped.
          return new DataEntryDataType(dataEntryKind, null, new DataEntryPicklistDetails(PicklistReferenceState(dataType.PicklistPipeline), EnumTypeHelper.ConvertByName<PicklistKind>(dataType.PicklistPipelineKind)));
        default:
          return new DataEntryDataType(dataEntryKind, null, null);
      }
    }

    private IPipelineReferenceState PicklistReferenceState(Models.Pipeline.PipelineReferenceViewModel pipelineReferenceViewModel)
    {
      var referenceId = new DomainObjectId(pipelineReferenceViewModel.Id);
      var referenceState = _pipelineProvider.FindPipelineStateById(referenceId);

      // The cast reaches ResourceId through the domain reference interface; a non-empty id sends
      // the provider's state back unchanged.
      if (((IDomainReferenceState)referenceState).ResourceId != Guid.Empty)
        return referenceState;

      // Otherwise a new reference keeps the requested id and the view model's name, with an empty
      // resource id.
      return new PipelineReferenceState(referenceId, Guid.Empty, pipelineReferenceViewModel.Name);
    }
  }
}
