/*
 * Names two serialization targets with fixed integer values.
 */
namespace GarmeFen.Core.Resources.Serialization
{
    public enum SerializationTarget
    {
        /// <summary>
        /// Being zero, this is the default for any unassigned target.
        /// </summary>
        Persistence = 0,
        Copilot = 1
    }
}
