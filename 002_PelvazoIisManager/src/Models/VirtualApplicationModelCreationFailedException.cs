/*
 * Wraps a failure to read an application's state, keeping the original exception as the inner
 * exception.
 */
using System;
using Pelvazo.Text;

namespace Pelvazo.IisManager.Models
{
	public class VirtualApplicationModelCreationFailedException : Exception
	{
		public VirtualApplicationModelCreationFailedException(string applicationPath, Exception originalException)
			: base(IisManagerText.Message_ErrorReadingApplicationState.FormatWith(applicationPath), originalException)
		{
		}
	}
}
