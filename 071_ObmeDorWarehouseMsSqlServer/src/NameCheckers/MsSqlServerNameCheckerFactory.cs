/*
 * Supplies the name checkers for SQL Server model, role, pipeline, relationship, column and user
 * names. Most combine a non-empty check with a length limit through AggregateNameChecker. Model
 * names use the system-database check in place of the non-empty check.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer.NameCheckers
{
	public class MsSqlServerNameCheckerFactory : IModelNameCheckerFactory
	{
		/// <summary>
		/// The private constructor means the only way in is through Instance, which wraps this
		/// factory in SingleCreationModelNameCheckerFactory.
		/// </summary>
		private MsSqlServerNameCheckerFactory()
		{
		}

		public INameChecker CreateModelNameChecker()
		{
			return new AggregateNameChecker(new INameChecker[] {
				new MsSqlServerModelNameChecker(),
				new MsSqlServerNameLengthChecker()
			});
		}

		public INameChecker CreateRoleNameChecker()
		{

			return new AggregateNameChecker(new INameChecker[] {
				new NonEmptyNameChecker(),
				new MsSqlServerRoleNameLengthChecker()
			});
		}

		public INameChecker CreatePipelineNameChecker()
		{
			return new AggregateNameChecker(new INameChecker[]
			{
				new NonEmptyNameChecker(),
				new MsSqlServerPipelineNameLengthChecker()
			});
		}

		/// <summary>
		/// Relationship names get EmptyNameChecker instead of an aggregate of non-empty and length
		/// checks.
		/// </summary>
		public INameChecker CreateRelationshipNameChecker()
		{
			return new EmptyNameChecker();
		}

		public INameChecker CreateColumnNameChecker()
		{
			return new AggregateNameChecker(new INameChecker[]
			{
				new NonEmptyNameChecker(),
				new MsSqlServerNameLengthChecker()
			});
		}

		public INameChecker CreateUserNameChecker()
		{
			return new AggregateNameChecker(new INameChecker[]
			{
				new NonEmptyNameChecker(),
				new MsSqlServerNameLengthChecker()
			});
		}

		public static readonly IModelNameCheckerFactory Instance = new SingleCreationModelNameCheckerFactory(new MsSqlServerNameCheckerFactory());
	}

}
