/*
 * Exception for a timed-out operation, carrying a fixed message, a localized text and the causing
 * exception.
 */
using System;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class OperationTimedOutException : LocalizedException
	{
		public OperationTimedOutException(Exception inner) : base("Operation timed out", ResourceControlText.Error_OperationTimedOut, inner)
		{
		}
	}
}
