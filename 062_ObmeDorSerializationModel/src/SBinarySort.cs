/*
 * Binary sort method with no options, unlike SDictionarySort and its sensitivity flags.
 */
namespace ObmeDor.SerializationModel
{
    public class SBinarySort : SSortMethod;
}
