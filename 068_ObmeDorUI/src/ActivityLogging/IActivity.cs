/*
 * Contract for a logged activity: id, acting user, name, plus details.
 */
using System;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ActivityLogging {
	public interface IActivity : IActivityDetailsProvider {
		Guid Id { get; }

		User User { get; }

		string Name { get; }
	}
}
