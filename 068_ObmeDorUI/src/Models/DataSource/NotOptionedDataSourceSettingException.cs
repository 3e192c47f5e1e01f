/*
 * Thrown by the options visitor for every setting kind that is not optioned.
 */
using System;

namespace ObmeDor.UI.Models.DataSource
{
	public class NotOptionedDataSourceSettingException : Exception
	{
	}
}
