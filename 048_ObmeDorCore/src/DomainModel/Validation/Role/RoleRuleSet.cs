/*
 * Yields a role's rules lazily in a fixed order: the name rule first, then every warehouse role
 * rule, then the cube role rules only when hasCube is true; nothing is built until the sequence is
 * enumerated.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

/// <inheritdoc />
/// <summary>
/// A role's rules: its name, the warehouse role rules, and the cube role rules when the model has
/// a cube.
/// </summary>
public class RoleRuleSet : IRoleRuleSet
{
	private readonly IModelNameCheckerFactory _nameCheckerFactory;
	private readonly WarehouseRoleRuleSet _warehouseRoleRuleSet;
	private readonly ICubeRoleRuleSet _cubeRoleRuleSet;

	public RoleRuleSet(IModelNameCheckerFactory nameCheckerFactory, WarehouseRoleRuleSet warehouseRoleRuleSet, ICubeRoleRuleSet cubeRoleRuleSet)
	{
		_nameCheckerFactory = nameCheckerFactory;
		_warehouseRoleRuleSet = warehouseRoleRuleSet;
		_cubeRoleRuleSet = cubeRoleRuleSet;
	}

	public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IModelRole role, bool hasCube)
	{
		// Only the name rule gets a copy of the context with Role set; both sub-rule sets receive
		// the caller's context unchanged, together with the role.
		yield return new RoleNameValidationRule(validationContext with { Role = role }, role, _nameCheckerFactory);

		foreach (var rule in _warehouseRoleRuleSet.GetRules(validationContext, role))
			yield return rule;

		if (!hasCube)
			yield break;

		foreach (var rule in _cubeRoleRuleSet.GetRules(validationContext, role))
			yield return rule;
	}
}
