using Serilog;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Something that should happen when merging two users as part of user migration.
	/// </summary>
	public interface IUserMigrationAction
	{
		/// <summary>
		/// Do the stuff that needs to happen while merging users.
		/// </summary>
		/// <param name="fromUser">The user that is being merged from.</param>
		/// <param name="newUser">The user that is being merged to (the surviving user).</param>
		/// <param name="logger"> This gets logged to with information about the user.</param>
		void Do(User fromUser, User newUser, ILogger logger);
	}
}
