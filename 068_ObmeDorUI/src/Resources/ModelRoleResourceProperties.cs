/*
 * Extended properties for a role resource, holding copies of the role's domain id and enabled
 * flag, refreshed from its state.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources
{
    public class ModelRoleResourceProperties : IModellerResourceProperties
    {
        public Guid DomainId { get; set; }

        public void UpdateFromData(IModelRoleState role)
        {
            DomainId=role.Id;
            IsEnabled=role.IsEnabled;
        }

        public bool IsEnabled { get; set; }
    }
}
