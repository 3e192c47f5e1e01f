/*
 * Dictionary sort method with case and accent sensitivity flags.
 */
namespace ObmeDor.SerializationModel
{
    public class SDictionarySort : SSortMethod
    {
        public bool CaseSensitive { get; set; }
        public bool AccentSensitive { get; set; }
    }
}
