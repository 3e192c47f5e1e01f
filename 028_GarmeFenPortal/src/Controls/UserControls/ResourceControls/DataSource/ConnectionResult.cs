using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
	/// <summary>
	/// What a connection step lists for the user to choose (data sources, catalogs or cubes, as key and display
	/// name), the entry chosen by default, and the message to show when the list could not be filled.
	/// </summary>
	public class ConnectionResult
	{
		public List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();

		public string Default { get; set; }

		public string ErrorMessage { get; set; }
	}
}
