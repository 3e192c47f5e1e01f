/*
 * Answers a recipient search with a JSON list. Matching directory users come first, then matching
 * groups, and last, in some cases, the raw query as an email recipient. The controller reads
 * session state but never writes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Portal.Models.Recipients;
using Pelvazo.Text;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
	[SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
	public class RecipientsController : Controller
	{
		private readonly RecipientSearcher _searcher;
		private readonly EmailDirectoryUsersOnly emailDirectoryUsersOnly;

		public RecipientsController(RecipientSearcher searcher, EmailDirectoryUsersOnly emailDirectoryUsersOnly)
		{
			_searcher = searcher;
			this.emailDirectoryUsersOnly = emailDirectoryUsersOnly;
		}

		public ActionResult Search(string query)
		{
			return JsonNetResult.Create(FindRecipients(query));
		}

		private IEnumerable<ClientRecipient> FindRecipients(string query)
		{
			// The users are materialized once because the same list supplies both the user entries
			// and the duplicate-email check.
			var users = GetAdUsers(query).ToList();
			return users.Select(ClientUserRecipient.FromUser).Concat(GetAdGroups(query)).Concat(GetEmails(query, users));
		}

		private IEnumerable<User> GetAdUsers(string query)
		{
			return _searcher.FindUsers(query);
		}

		private IEnumerable<ClientRecipient> GetAdGroups(string query)
		{
			return _searcher.FindGroups(query).Select(ClientGroupRecipient.FromGroup);
		}

		private IEnumerable<ClientRecipient> GetEmails(string query, IEnumerable<User> users)
		{
			// The raw query is offered only when the setting allows addresses outside the
			// directory and the query is an email address. The match against users' active emails
			// uses default string equality, so it is case-sensitive.
			if (!emailDirectoryUsersOnly.Value && query.IsEmailAddress())
			{
				// Only supply the raw email if there's not already an AD user with that email address
				if (!users.Select(u => u.ActiveEmail).Contains(query))
				{
					// Because of yield, this runs when the combined result is enumerated during
					// serialization, not when Search returns.
					yield return ClientEmailRecipient.FromEmail(query);
				}
			}
		}
	}
}
