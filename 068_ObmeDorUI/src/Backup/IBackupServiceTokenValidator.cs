/*
 * Answers whether a given backup service token string is valid.
 */
namespace ObmeDor.UI.Backup {
	public interface IBackupServiceTokenValidator {
		bool IsValidToken(string token);
	}
}
