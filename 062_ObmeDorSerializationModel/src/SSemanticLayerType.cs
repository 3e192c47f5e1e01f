/*
 * Three semantic layer kinds, with Multidimensional at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SSemanticLayerType
    {
        Multidimensional,
        Tabular,
        Agnostic
    }
}
