/*
 * Accepts every name and returns it as given.
 */
namespace ObmeDor.Core.DomainModel.Validation
{
	public class EmptyNameChecker : INameChecker
	{
		public bool IsNameValid(string name)
		{
			return true;
		}

		public string GetValidName(string name)
		{
			return name;
		}
	}
}
