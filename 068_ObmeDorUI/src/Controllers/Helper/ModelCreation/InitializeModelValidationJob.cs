using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ModelServers;
using SerilogLogger = Serilog.ILogger;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    /// <summary>
    /// Before the new model's warehouse and cube are created (CreateWarehouseAndCubeJob): the model server's
    /// warehouse rules and, when it has a cube server, its cube rules are validated; their errors block both
    /// creations. Without errors, the warehouse counts as not initialized when its executor says so, the cube when
    /// its database is not created yet.
    /// </summary>
    public class InitializeModelValidationJob : Job, IInitializeModelValidationJob
    {
        private readonly IValidator _validator;
        private readonly IWarehouseServerRuleSet _warehouseServerRuleSet;
        private readonly ICubeServerRuleSet _cubeServerRuleSet;
        private readonly ICubeServerProvider _cubeServerProvider;
        private readonly IHasCubeServerJudge _hasCubeServerJudge;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly ICubeConnectionProvider _cubeConnectionProvider;
        private readonly IReadOnlyDatabaseOwner _model;

        public InitializeModelValidationJob(IValidator validator, IWarehouseServerRuleSet warehouseServerRuleSet, ICubeServerRuleSet cubeServerRuleSet,
            ICubeServerProvider cubeServerProvider, IHasCubeServerJudge hasCubeServerJudge, IWarehouseOperationContext warehouseOperationContext,
            ICubeConnectionProvider cubeConnectionProvider, IReadOnlyDatabaseOwner model)
        {
            _validator = validator;
            _warehouseServerRuleSet = warehouseServerRuleSet;
            _cubeServerRuleSet = cubeServerRuleSet;
            _cubeServerProvider = cubeServerProvider;
            _hasCubeServerJudge = hasCubeServerJudge;
            _warehouseOperationContext = warehouseOperationContext;
            _cubeConnectionProvider = cubeConnectionProvider;
            _model = model;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        public bool WarehouseNotInitialized { get; private set; }

        public bool CubeNotInitialized { get; private set; }

        public IReadOnlyList<IValidationResult> BlockingErrors { get; private set; } = new IValidationResult[0];

        protected override bool IsInError => BlockingErrors.Count > 0;

        protected override void PerformAction(SerilogLogger logger, CancellationToken cancellationToken)
        {
            var cube = _cubeServerProvider.Cube;
            var hasCube = _hasCubeServerJudge.HasCubeServer(cube);
            var rules = _warehouseServerRuleSet.Rules.Concat(hasCube ? _cubeServerRuleSet.Rules(cube) : Enumerable.Empty<IValidationRule>()).ToList();
            BlockingErrors = _validator.Validate(new ModelServerRules(rules), cancellationToken).Errors().ToList();
            if (BlockingErrors.Count > 0)
                return;

            WarehouseNotInitialized = !_warehouseOperationContext.CommandExecutor.IsWarehouseInitialized(cancellationToken);
            if (hasCube)
            {
                using (var cubeClient = _cubeConnectionProvider.CreateCommandExecutor(_model))
                    CubeNotInitialized = !cubeClient.IsCreated();
            }
        }

        private class ModelServerRules(IEnumerable<IValidationRule> rules) : IRuleSet
        {
            public IEnumerable<IValidationRule> Rules => rules;
        }
    }
}
