/*
 * Abstract base for sort methods; SSortMethodExtensions.Match dispatches on the concrete kind.
 */
namespace ObmeDor.SerializationModel
{
    public abstract class SSortMethod;
}
