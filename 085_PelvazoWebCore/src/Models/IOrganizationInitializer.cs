/*
 * Initializes an organization from an initial data server config and applies warehouse and cube
 * server configs.
 */
namespace Pelvazo.Web.Core.Models
{
    public interface IOrganizationInitializer
    {
        void InitializeOrganization(NewDataServerConfig initialDataServerConfig);

        void InitializeWarehouseConfig(DataServerWarehouseConfig warehouseConfig);
        
        void InitializeCubeServerConfig(DataServerCubeConfig cubeServerConfig);
    }
}
