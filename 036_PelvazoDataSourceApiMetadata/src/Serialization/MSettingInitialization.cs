/*
 * How a setting is initialized: an optional selection and a re-initialize flag.
 */
namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MSettingInitialization
  {
    public MInitializeSelection? Select { get; set; }
    public bool ReInitializeIfNotInList { get; set; }
  }
}
