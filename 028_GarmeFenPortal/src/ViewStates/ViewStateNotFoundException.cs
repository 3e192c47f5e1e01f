/*
 * Exception whose Message is built from the stored key on each read, so the key abc gives: View
 * state with the key "abc" was not found.
 */
using System;

namespace GarmeFen.Portal.ViewStates
{
	public class ViewStateNotFoundException: Exception
	{
		private readonly string viewStateKey;
		public ViewStateNotFoundException(string viewStateKey)
		{
			this.viewStateKey = viewStateKey;
		}

		/// <inheritdoc />
		public override string Message { get => "View state with the key \"" + this.viewStateKey + "\" was not found"; }
	}
}
