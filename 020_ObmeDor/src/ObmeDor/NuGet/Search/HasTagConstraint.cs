/*
 * Requires a package's space-separated tags to include Tag.
 */
namespace ObmeDor.NuGet.Search
{
	public class HasTagConstraint : IPackageConstraint
	{
		public HasTagConstraint(string tag)
		{
			Tag = tag;
		}

		public string Tag { get; }
	
		public override string ToString() => "HasTag(" + Tag + ")";
	}
}
