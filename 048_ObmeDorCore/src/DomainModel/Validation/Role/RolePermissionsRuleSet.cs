/*
 * Builds schema permission rules for a role. There is one module check per role, plus an existence
 * check and a reporting check for each schema pipeline, each using a copy of the context that
 * carries that pipeline. The module and pipeline-existence rules both return null when the role
 * has all schema access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

/// <summary>
/// Builds the validation rules for a role's schema permissions: its modules must exist, and each
/// schema pipeline must exist and be for reporting.
/// </summary>
public class RolePermissionsRuleSet
{
	private readonly IModuleNamesProvider _moduleNamesProvider;

	public RolePermissionsRuleSet(IModuleNamesProvider moduleNamesProvider)
	{
		_moduleNamesProvider = moduleNamesProvider;
	}

	public IEnumerable<IValidationRule> GetRules(ValidationContext context, IModelRole role)
	{
		// This rule is yielded once, outside the loop, because modules belong to the role rather
		// than to a pipeline.
		yield return new RoleSchemaModulesExistValidationRule(context, _moduleNamesProvider);

		// A role with no schema pipelines yields only the modules rule.
		foreach (var schemaPipeline in role.Permissions.SchemaPermissions.Pipelines)
		{
			var pipelineContext = context with { RoleSchemaPipeline = schemaPipeline };

			yield return new RoleSchemaPipelineExistsValidationRule(pipelineContext);
			yield return new RoleSchemaPipelineIsForReportingValidationRule(pipelineContext);
		}
	}
}

internal class RoleSchemaPipelineExistsValidationRule : IValidationRule
{
	public RoleSchemaPipelineExistsValidationRule(IValidationContext validationContext)
	{
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleSchemaPipelineMissing;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Role.Name);

	/// <summary>
	/// A role with all schema access skips this check, as the reporting rule does.
	/// </summary>
	public bool? Validate()
	{
		if (ValidationContext.Role.Permissions.SchemaPermissions.AllAccess)
			return null;

		// The result is whatever the pipeline reference reports as IsValid.
		return ValidationContext.RoleSchemaPipeline.Pipeline.IsValid;
	}
}

internal class RoleSchemaModulesExistValidationRule : IValidationRule
{
	private readonly IModuleNamesProvider _moduleNamesProvider;

	public RoleSchemaModulesExistValidationRule(IValidationContext validationContext, IModuleNamesProvider moduleNamesProvider)
	{
		_moduleNamesProvider = moduleNamesProvider;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleSchemaModulesMissing;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments =>
		new StringFormatArguments(string.Join(", ", MissingModules().Select(m => m.ToString())));

	public bool? Validate()
	{
		if (ValidationContext.Role.Permissions.SchemaPermissions.AllAccess)
			return null;

		// The rule passes only when every module listed on the role is among the provider's known
		// names. An empty module list passes.
		return !MissingModules().Any();
	}

	private IEnumerable<ModuleName> MissingModules()
	{
		// The known names are fetched on each call and never cached, so the result reflects the
		// provider's current state.
		var known = _moduleNamesProvider.ModuleNames();
		return ValidationContext.Role.Permissions.SchemaPermissions.Modules.Where(m => !known.Contains(m));
	}
}
