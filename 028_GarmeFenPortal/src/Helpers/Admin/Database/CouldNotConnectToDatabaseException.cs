/*
 * Signals that a login cannot use the database. The user name is formatted into the validation
 * message.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database
{
	using Pelvazo.Text;

	public class CouldNotConnectToDatabaseException : System.Exception
	{
		public CouldNotConnectToDatabaseException(string userName) : base(Portal.Models.Admin.InitializationText.Validation_CannotUseDatabase.FormatWith(userName))
		{
		}
	}
}
