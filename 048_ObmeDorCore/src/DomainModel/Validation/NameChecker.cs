/*
 * Base for checkers that call MakeNameValid only when IsNameValid rejects a name; accepted names
 * come back unchanged.
 */
namespace ObmeDor.Core.DomainModel.Validation
{
	public abstract class NameChecker : INameChecker
	{
		public abstract bool IsNameValid(string name);
		protected abstract string MakeNameValid(string name);

		public virtual string GetValidName(string name)
		{
			if (IsNameValid(name) == false)
			{
				return MakeNameValid(name);
			}

			return name;
		}
	}
}
