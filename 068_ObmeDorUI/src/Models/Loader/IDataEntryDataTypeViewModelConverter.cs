/*
 * Contract for turning a data-type view model into a domain data type.
 */
namespace ObmeDor.UI.Models.Loader
{
  using global:: ObmeDor.Core.DomainModel.Pipelines.Loaders;

  public interface IDataEntryDataTypeViewModelConverter
  {
    DataEntryDataType ToDataEntryDataType(DataEntryDataTypeViewModel dataType);
  }
}
