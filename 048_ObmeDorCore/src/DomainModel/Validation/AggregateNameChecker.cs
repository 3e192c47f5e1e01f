/*
 * Combines several name checkers into one: a name is valid only if every child accepts it, and
 * with no children every name is valid.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Validation
{
	public class AggregateNameChecker : CachingNameChecker
	{
		private readonly IReadOnlyList<INameChecker> _childNameCheckers;

		public AggregateNameChecker(IReadOnlyList<INameChecker> childNameCheckers)
		{
			_childNameCheckers = childNameCheckers;
		}

		protected override bool ValidateName(string name)
		{
			return _childNameCheckers.All(nc => nc.IsNameValid(name));
		}

		protected override string MakeNameValid(string name)
		{
			// Each child repairs the output of the one before it, in list order, so a later repair
			// may change what an earlier checker produced.
			foreach (var checker in _childNameCheckers)
			{
				name = checker.GetValidName(name);
			}
			return name;
		}
	}
}
