/*
 * Converts a model server between its domain form and SModelServer. Each of its three parts (cube,
 * warehouse and Tableau) is delegated to a dedicated injected converter, and the three results are
 * composed into one object. This class adds no mapping logic of its own. Unlike the neighbouring
 * converters it carries no SingleInstance attribute, so its registration is not set here.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;
    using ObmeDor.UI.ModelServers;

    public class ModelServerConverter : ReferenceTypeConverter<IModelServer, SModelServer>, IModelServerConverter
    {
        private readonly IWarehouseServerConverter warehouseServerConverter;
        private readonly ICubeServerConverter cubeServerConverter;
        private readonly ITableauServerConverter tableauServerConverter;

        public ModelServerConverter(IWarehouseServerConverter warehouseServerConverter, ICubeServerConverter cubeServerConverter, ITableauServerConverter tableauServerConverter)
        {
            this.warehouseServerConverter = warehouseServerConverter;
            this.cubeServerConverter = cubeServerConverter;
            this.tableauServerConverter = tableauServerConverter;
        }

        protected override SModelServer ToSerializationModelWhenNotNull(IModelServer domainModel)
        {
            return new SModelServer
            {
                Cube = this.cubeServerConverter.ToSerializationModel(domainModel.Cube),
                Warehouse = this.warehouseServerConverter.ToSerializationModel(domainModel.Warehouse),
                Tableau = this.tableauServerConverter.ToSerializationModel(domainModel.Tableau),
            };
        }

        /// <summary>
        /// Rebuilds a ModelServerState from the three converted parts. They are passed positionally
        /// as cube, warehouse and Tableau, so that argument order must match the constructor.
        /// </summary>
        protected override IModelServer ToDomainModelWhenNotNull(SModelServer serializationModel)
        {
            return new ModelServerState(
                this.cubeServerConverter.ToDomainModel(serializationModel.Cube),
                this.warehouseServerConverter.ToDomainModel(serializationModel.Warehouse),
                this.tableauServerConverter.ToDomainModel(serializationModel.Tableau));
        }
    }
}
