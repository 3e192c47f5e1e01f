/*
 * Validates a role's name: each Validate call gets a fresh role name checker from the factory and
 * returns its verdict on the role's current name, reported as an error under RoleNameInvalid.
 */
#region Using Directives

using System;
using ObmeDor.Core.Security;
using ObmeDor.Core.DomainModel.Validation.Model;

#endregion

namespace ObmeDor.Core.DomainModel.Validation.Role
{
	internal class RoleNameValidationRule : IValidationRule
	{
		private readonly IModelRole role;
		private readonly IModelNameCheckerFactory nameCheckerFactory;

		public RoleNameValidationRule(IValidationContext validationContext, IModelRole role, IModelNameCheckerFactory nameCheckerFactory)
		{
			this.role = role;
			this.nameCheckerFactory = nameCheckerFactory;
			this.ValidationContext = validationContext;
		}

		#region IValidationRule Members

		public Enum Code
		{
			get { return ValidationCode.RoleNameInvalid; }
		}

		public IValidationContext ValidationContext { get; }

		public Severity Severity
		{
			get { return global::ObmeDor.Core.DomainModel.Validation.Severity.Error; }
		}

		public IStringFormatArguments MessageArguments
		{
			// Each read returns a new, empty argument set, so the message carries no values.
			get { return new StringFormatArguments(); }
		}

		public bool? Validate()
		{
			INameChecker modelNameChecker = this.nameCheckerFactory.CreateRoleNameChecker();

			// The name is read here, not in the constructor, so renames made after construction
			// are checked.
			return modelNameChecker.IsNameValid(this.role.Name);
		}

		#endregion
	}
}
