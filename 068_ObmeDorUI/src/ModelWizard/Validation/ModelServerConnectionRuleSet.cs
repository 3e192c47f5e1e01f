/*
 * Yields live connection checks for the configured model server. With no server the sequence is
 * empty. Otherwise it yields a warehouse connection rule and, unless the model is judged
 * warehouse-only, a cube server connection rule followed by a cube initialization rule. Because
 * the rules are yielded lazily, the server provider and the judge are consulted at enumeration
 * time.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.ModelWizard.Validation
{
    public class ModelServerConnectionRuleSet : IModelServerConnectionRuleSet
    {
        ICubeConnectionProvider _cubeConnectionProvider;
        IModelServerProvider _modelServerProvider;
        IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

        public ModelServerConnectionRuleSet(
	        ICubeConnectionProvider cubeConnectionProvider,
	        IModelServerProvider modelServerProvider,
	        IWarehouseOnlyModelJudge warehouseOnlyModelJudge
        )
        {
	        _cubeConnectionProvider = cubeConnectionProvider;
	        _modelServerProvider = modelServerProvider;
	        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public IEnumerable<IValidationRule> GetRules(
	        IValidationContext validationContext)
        {
            // With no configured server, no connection rule is reported at all, not even a failing
            // one.
            var modelServer = _modelServerProvider.ModelServer.OrNull();
            if (modelServer == null)
                yield break;
            
            // The warehouse rule comes first, so it is yielded even for warehouse-only models.
            yield return new CanConnectToWarehouseValidationRule(
	            validationContext, modelServer.Warehouse);

            // Cube rules are yielded only when the judge's IsWarehouseOnly returns false; otherwise
            // only the warehouse check applies.
            if (_warehouseOnlyModelJudge.IsWarehouseOnly())
                yield break;

            // The cube connection rule precedes the initialization rule in the sequence, and both
            // share the same validation context.
            yield return new CanConnectToCubeServerValidationRule(
	            validationContext, modelServer.Cube);

            yield return new CubeIsInitializedValidationRule(
	            validationContext, _cubeConnectionProvider);
        }
    }
}
