/*
 * Builds the validation rules for one role table filter expression. It copies the context with the
 * expression attached, looks up the model's table names, and yields a single rule that checks the
 * filter against the role schema. As an iterator, it does no work until enumerated.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public class RoleTableFilterPermissionsRuleSet
    {
        private readonly IRoleCubeObjectsProvider _roleCubeObjectsProvider;
        private readonly ITableProvider _tableProvider;

        public RoleTableFilterPermissionsRuleSet(IRoleCubeObjectsProvider roleCubeObjectsProvider, ITableProvider tableProvider)
        {
            _roleCubeObjectsProvider = roleCubeObjectsProvider;
            _tableProvider = tableProvider;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, TableFilterExpression tableFilterExpression)
        {
            // Copies the record, so the caller's context stays unchanged.
            validationContext = validationContext with
            {
                RoleTableFilterExpression = tableFilterExpression
            };

            IReadOnlyList<string> tableNames = _tableProvider.Tables(validationContext.Model);

            yield return new RoleTableFilterInRoleSchemaValidationRule(validationContext, _roleCubeObjectsProvider, tableNames);
        }
    }
}
