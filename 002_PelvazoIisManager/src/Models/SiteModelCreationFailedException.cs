/*
 * Wraps a failure to read a site's state, keeping the original exception as the inner exception.
 */
using System;
using Pelvazo.Text;

namespace Pelvazo.IisManager.Models
{
	public class SiteModelCreationFailedException : Exception
	{
		/// <summary>
		/// FormatWith places the site name into the message template.
		/// </summary>
		public SiteModelCreationFailedException(string siteName, Exception originalException)
			: base(IisManagerText.Message_ErrorReadingWebsiteState.FormatWith(siteName), originalException)
		{}
	}
}
