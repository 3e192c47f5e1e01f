/*
 * Supplies a new accept-everything EmptyNameChecker for each of the six name kinds, so through
 * this factory no name is ever rejected or altered.
 */
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel.Validation
{
	public class EmptyNameCheckerFactory : IModelNameCheckerFactory
	{
		/// <summary>
		/// Every call creates a new instance; no checker is shared.
		/// </summary>
		public INameChecker CreateModelNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreateRoleNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreatePipelineNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreateRelationshipNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreateColumnNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreateUserNameChecker()
		{
			return new EmptyNameChecker();
		}
	}
}
