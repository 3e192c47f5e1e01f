/*
 * Client events raised when a model role is saved or deleted, each carrying the role's own id
 * along with the resource id and owning model id that the shared base event holds.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources
{
    [UsedInTypeScript]
    public class ModelRoleSavedEvent : Controllers.Helper.ModelSubResourceEvent
    {
        public ModelRoleSavedEvent(Guid resourceId, Guid roleId, Guid modelResourceId) : base(resourceId, modelResourceId)
        {
            RoleId=roleId;
        }

        public Guid RoleId { get; private set; }
    }

    [UsedInTypeScript]
    public class ModelRoleDeletedEvent : Controllers.Helper.ModelSubResourceEvent
    {
        public ModelRoleDeletedEvent(Guid resourceId, Guid roleId, Guid modelResourceId) : base(resourceId, modelResourceId)
        {
            RoleId=roleId;
        }

        public Guid RoleId { get; private set; }
    }
}
