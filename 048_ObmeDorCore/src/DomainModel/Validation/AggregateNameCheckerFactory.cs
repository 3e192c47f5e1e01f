/*
 * Builds composite name checkers. Each Create method asks every child factory for its checker of
 * the same kind and wraps them, in enumeration order, in an AggregateNameChecker.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel.Validation
{
	public class AggregateNameCheckerFactory : IModelNameCheckerFactory
	{
		/// <summary>
		/// Enumerated again on every Create call, so a lazy sequence is re-evaluated each time.
		/// </summary>
		private readonly IEnumerable<IModelNameCheckerFactory> _children;

		public AggregateNameCheckerFactory(IEnumerable<IModelNameCheckerFactory> children)
		{
			_children = children;
		}

		public INameChecker CreateModelNameChecker()
		{
			// ToArray fixes the child list when the checker is built. With no child factories the
			// result accepts every name and returns it unchanged.
			return new AggregateNameChecker(
				_children.Select(f => f.CreateModelNameChecker()).ToArray()
			);
		}

		public INameChecker CreateRoleNameChecker()
		{
			return new AggregateNameChecker(
				_children.Select(f => f.CreateRoleNameChecker()).ToArray()
			);
		}

		public INameChecker CreatePipelineNameChecker()
		{
			return new AggregateNameChecker(
				_children.Select(f => f.CreatePipelineNameChecker()).ToArray()
			);
		}

		public INameChecker CreateRelationshipNameChecker()
		{
			return new AggregateNameChecker(
				_children.Select(f => f.CreateRelationshipNameChecker()).ToArray()
			);
		}

		public INameChecker CreateColumnNameChecker()
		{
			return new AggregateNameChecker(
				_children.Select(f => f.CreateColumnNameChecker()).ToArray()
			);
		}

		public INameChecker CreateUserNameChecker()
		{
			return new AggregateNameChecker(
				_children.Select(f => f.CreateUserNameChecker()).ToArray()
			);
		}
	}
}
