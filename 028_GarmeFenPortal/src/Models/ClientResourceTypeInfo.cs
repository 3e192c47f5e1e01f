/*
 * Holds one per-resource-type flag and is the value type of the ResourceTypes dictionary in
 * ClientConsumerVariables.
 */
namespace GarmeFen.Portal.Models
{
    public class ClientResourceTypeInfo
    {
        public bool IsActivityLoggable;
    }
}
