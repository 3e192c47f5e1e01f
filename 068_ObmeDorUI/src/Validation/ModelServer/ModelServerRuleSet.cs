/*
 * Builds a model server's validation rules from the cube and warehouse rule sets, with the cube
 * rules first.
 */
namespace ObmeDor.UI.Validation.ModelServer
{
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Core.DomainModel.Validation;
    using Core.DomainModel.Validation.ModelServers;
    using ModelServers;

    /// <summary>
    /// A model server's rules: its cube server's rules when it has one (and the cube is licensed),
    /// then its warehouse server's rules.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IModelServerRuleSet) })]
    public class ModelServerRuleSet : IModelServerRuleSet
    {
        private readonly IHasCubeServerJudge _hasCubeServerJudge;
        private readonly IConfiguredModelServer _modelServer;
        private readonly ICubeServerRuleSet _cubeServerRuleSet;
        private readonly IWarehouseServerRuleSet _warehouseServerRuleSet;

        public ModelServerRuleSet(
            IHasCubeServerJudge hasCubeServerJudge,
            IConfiguredModelServer modelServer,
            ICubeServerRuleSet cubeServerRuleSet,
            IWarehouseServerRuleSet warehouseServerRuleSet)
        {
            _hasCubeServerJudge = hasCubeServerJudge;
            _modelServer = modelServer;
            _cubeServerRuleSet = cubeServerRuleSet;
            _warehouseServerRuleSet = warehouseServerRuleSet;
        }

        // Evaluated on each read, so the judge is asked every time and a cube server added or
        // removed later changes the result. When the judge says there is no cube server,
        // ICubeServerRuleSet.Rules is not called at all and only the warehouse rules remain.
        public IEnumerable<IValidationRule> Rules
            => (_hasCubeServerJudge.HasCubeServer(_modelServer.Cube)
                    ? _cubeServerRuleSet.Rules(_modelServer.Cube)
                    : Enumerable.Empty<IValidationRule>())
                .Concat(_warehouseServerRuleSet.Rules);
    }
}
