/*
 * Thrown by the options visitor when a setting's options are static.
 */
using System;

namespace ObmeDor.UI.Models.DataSource
{
	public class NotDynamicSettingOptionException : Exception
	{
	}
}
