/*
 * When a role resource is restored, this copies the four SQL user settings in the warehouse
 * options from the current role onto the restored one, so the restore keeps the existing user
 * name, password and flags.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources
{
    [ImplementationFor(typeof(ModelRoleResource))]
    public class ModelRoleResourceNonRestoredDataCopier : TypedNonRestoredResourceDataCopier<ModelRoleResource>
    {
        protected override Task CopyNonRestoredData(ModelRoleResource current, ModelRoleResource restored, CancellationToken cancellationToken)
        {
            restored.Data.WarehouseOptions.SqlUser.CustomUserName=current.Data.WarehouseOptions.SqlUser.CustomUserName;
            restored.Data.WarehouseOptions.SqlUser.Password=current.Data.WarehouseOptions.SqlUser.Password;
            restored.Data.WarehouseOptions.SqlUser.ShouldUseRoleNameForUserName=current.Data.WarehouseOptions.SqlUser.ShouldUseRoleNameForUserName;
            restored.Data.WarehouseOptions.SqlUser.ShouldCreate=current.Data.WarehouseOptions.SqlUser.ShouldCreate;
            // The copy runs synchronously, so it returns a task that is already complete and never
            // checks the cancellation token.
            return Task.CompletedTask;
        }
    }
}
