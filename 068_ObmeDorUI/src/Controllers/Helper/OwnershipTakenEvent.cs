/*
 * Event reporting that ownership was taken for a model, identified only by its model resource id.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{

    [UsedInTypeScript]
    public class OwnershipTakenEvent: ModelEvent
    {
        public OwnershipTakenEvent(System.Guid modelResourceId) : base(modelResourceId)
        {
        }
    }
}
