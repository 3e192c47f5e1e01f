/*
 * Combines role validation rules with the cube-usage and warehouse-usage rule sets. Role rules
 * come from the role rule set only when a model server is available; otherwise only the two usage
 * sets contribute. Member-role rules are requested only when the judge reports that the model is
 * not warehouse-only.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Role;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources.Validation
{
    public class ModelRoleResourceRuleSet : IRuleSet
    {
        private IModelRole role;
        private IReadOnlyModel model;
        private IRoleRuleSet roleRuleSet;
        private ICubeUsageRuleSet cubeUsageRuleSet;
        private IWarehouseUsageRuleSet warehouseUsageRuleSet;
        private IModelServerProvider modelServerProvider;
        private IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

        public ModelRoleResourceRuleSet(IModelRole role,
                                        IReadOnlyModel model,
                                        IRoleRuleSet roleRuleSet,
                                        ICubeUsageRuleSet cubeUsageRuleSet,
                                        IWarehouseUsageRuleSet warehouseUsageRuleSet,
                                        IModelServerProvider modelServerProvider,
                                        IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
        {
            this.role = role;
            this.model = model;
            this.roleRuleSet = roleRuleSet;
            this.cubeUsageRuleSet = cubeUsageRuleSet;
            this.warehouseUsageRuleSet = warehouseUsageRuleSet;
            this.modelServerProvider = modelServerProvider;
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public IEnumerable<IValidationRule> Rules
        {
            get
            {
                // Each read calls RoleRules right away and reads both usage Rules properties. The
                // rules then come out in this order: role rules first, then cube usage, then
                // warehouse usage.
                return RoleRules()
                    .Concat(cubeUsageRuleSet.Rules)
                    .Concat(warehouseUsageRuleSet.Rules);
            }
        }

        private IEnumerable<IValidationRule> RoleRules()
        {
            // The server check runs on each read, so a server that becomes available later is
            // picked up on the next read.
            if (modelServerProvider.ModelServer.OrNull() == null)
                return System.Array.Empty<IValidationRule>();

            bool configureMemberRoles = !warehouseOnlyModelJudge.IsWarehouseOnly();

            // A new context carrying only the model is built on each read.
            return roleRuleSet.GetRules(new ValidationContext {Model = model}, role, configureMemberRoles);
        }
    }
}
