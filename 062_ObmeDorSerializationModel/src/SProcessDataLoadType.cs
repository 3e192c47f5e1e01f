/*
 * Three load kinds, with Default at 0 as the zero value.
 */
namespace ObmeDor.SerializationModel;

public enum SProcessDataLoadType
{
    Default,
    Quick,
    FullRefresh
}
