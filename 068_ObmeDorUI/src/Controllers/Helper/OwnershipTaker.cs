/*
 * Takes ownership of a model's cube and warehouse, then notifies the session. TakeOwnership keeps
 * a fixed order. First, a cube command executor built from the model's data claims the cube and
 * creates its database. Next, a separate warehouse executor claims the warehouse. Only after both
 * steps return is an OwnershipTakenEvent sent with the model id. Each executor is disposed as soon
 * as its using block ends, even if a call inside it throws.
 */
using ObmeDor.CubeClient;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.ClientMessaging;

namespace ObmeDor.UI.Controllers.Helper
{
    public class OwnershipTaker:IOwnershipTaker
    {
        private readonly IModelResource _model;
        private readonly ISessionMessageSender _sessionMessageSender;

        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly ICubeConnectionProvider _cubeConnectionProvider;

        public OwnershipTaker(IModelResource model, ISessionMessageSender sessionMessageSender, IWarehouseConnectionProvider warehouseConnectionProvider, ICubeConnectionProvider cubeConnectionProvider)
        {
            _model = model;
            _sessionMessageSender = sessionMessageSender;
            _warehouseConnectionProvider = warehouseConnectionProvider;
            _cubeConnectionProvider = cubeConnectionProvider;
        }

        public void TakeOwnership()
        {
            using (ICubeCommandExecutor cubeCommandExecutor = _cubeConnectionProvider.CreateCommandExecutor(_model.Data))
            {
                cubeCommandExecutor.TakeOwnershipOfCube();
                cubeCommandExecutor.CreateDatabase();
            }

            using (IWarehouseCommandExecutor warehouseCommandExecutor = _warehouseConnectionProvider.CreateCommandExecutor())
            {
                warehouseCommandExecutor.TakeOwnershipOfWarehouse();
            }
            // This line is reached only if no step above threw, so the session never hears of a
            // partly taken ownership.
            _sessionMessageSender.SendEvent(new OwnershipTakenEvent(_model.Id));
        }
    }
}
