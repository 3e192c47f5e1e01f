/*
 * Pairs a condition with a constraint that a package must meet only when it satisfies the
 * condition; ToString renders this as "condition -> constraint".
 */
namespace ObmeDor.NuGet.Search
{
	public class ConditionalConstraint : IPackageConstraint
	{
		public ConditionalConstraint(IPackageConstraint condition, IPackageConstraint constraint)
		{
			Condition = condition;
			Constraint = constraint;
		}

		public IPackageConstraint Condition { get; }
	
		public IPackageConstraint Constraint { get; }
	
		public override string ToString() => $"Conditional({Condition} -> {Constraint})";
	}
}
