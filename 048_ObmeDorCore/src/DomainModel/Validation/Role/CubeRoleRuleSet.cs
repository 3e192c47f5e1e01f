/*
 * Produces the validation rules for one cube role, with the role attached to a copied context.
 * Under a tabular storage engine it yields the all-member-access rule, plus table-filter rules
 * when the row-level security switch is on, and then stops. Any other engine, or a null model,
 * gets the measure-group relationship rule and then per-dimension permission rules instead. Each
 * permission is expanded through its own injected sub-rule set.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role
{
	/// <inheritdoc />
	public class CubeRoleRuleSet : ICubeRoleRuleSet
	{
		private readonly IMeasureFilteredDimensionPipelinesProvider measureFilteredDimensionPipelinesProvider;
		private readonly RoleDimensionPermissionsRuleSet roleDimensionPermissionsRuleSet;
		private readonly IModelCubeDimensionsProvider modelCubeDimensionsProvider;
		private readonly RoleTableFilterPermissionsRuleSet roleTableFilterPermissionsRuleSet;

		/// <summary>
		/// Initializes a new instance of the <see cref="CubeRoleRuleSet"/> class.
		/// </summary>
		/// <param name="measureFilteredDimensionPipelinesProvider">The measure filtered dimension pipelines provider.</param>
		public CubeRoleRuleSet(
			IMeasureFilteredDimensionPipelinesProvider measureFilteredDimensionPipelinesProvider,
			RoleDimensionPermissionsRuleSet roleDimensionPermissionsRuleSet,
			IModelCubeDimensionsProvider modelCubeDimensionsProvider,
			RoleTableFilterPermissionsRuleSet roleTableFilterPermissionsRuleSet)
		{
			this.measureFilteredDimensionPipelinesProvider = measureFilteredDimensionPipelinesProvider;
			this.roleDimensionPermissionsRuleSet = roleDimensionPermissionsRuleSet;
			this.modelCubeDimensionsProvider = modelCubeDimensionsProvider;
			this.roleTableFilterPermissionsRuleSet = roleTableFilterPermissionsRuleSet;
		}

		/// <inheritdoc />
		public IEnumerable<IValidationRule> GetRules(
			ValidationContext validationContext,
			IModelRole modelRole)
		{
			// The copy keeps the caller's context unchanged while the helpers below read Role from
			// this one.
			validationContext = validationContext with { Role = modelRole };

			// A null model makes this pattern test false, so the non-tabular rules are produced.
			if (validationContext.Model?.StorageEngine is GarmeFen.Core.Resources.DataSources.StorageEngine.Tabular)
			{
				yield return new RoleAllMemberAccessNotSupportedForTabularRule(validationContext);

				// The switch is read during enumeration, so its value when the sequence is
				// iterated decides whether filter rules appear.
				if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled)
				{
					foreach (var rule in GetTableFilterRules(validationContext))
					{
						yield return rule;
					}
				}

				// Tabular roles never receive the measure-group or dimension-permission rules.
				yield break;
			}

			yield return new MeasureGroupHasRelationshipsToAllMeasureFilteringDimensionsValidationRule(
				validationContext,
				measureFilteredDimensionPipelinesProvider,
				modelRole,
				modelCubeDimensionsProvider);

			foreach (var rule in GetDimensionRules(validationContext))
			{
				yield return rule;
			}
		}

		private IEnumerable<IValidationRule> GetDimensionRules(ValidationContext validationContext)
		{
			// Each dimension permission contributes its own group of rules, flattened into one
			// sequence in permission order.
			return validationContext.Role.Permissions.DimensionPermissions
				.SelectMany(d => roleDimensionPermissionsRuleSet.GetRules(validationContext, d));
		}

		private IEnumerable<IValidationRule> GetTableFilterRules(ValidationContext validationContext)
		{
			// Each table filter expression contributes its own group of rules, flattened in
			// expression order.
			return validationContext.Role.Permissions.TableFilterExpressions
				.SelectMany(t => roleTableFilterPermissionsRuleSet.GetRules(validationContext, t));
		}
	}
}
