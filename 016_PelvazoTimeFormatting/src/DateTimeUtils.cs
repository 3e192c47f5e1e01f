/*
 * Dates before Time.DateTimeUtils.Yesterday use the default ToString. Later dates fill the
 * localized yesterday or today template with the long time.
 */
using System;

namespace Pelvazo.Time.Formatting
{
	public static class DateTimeUtils
	{
		public static string FriendlyDate(DateTime date)
		{
			if (date < Time.DateTimeUtils.Yesterday)
			{
				return date.ToString();
			}

			if (date < DateTime.Today)
			{
				return string.Format(PelvazoTimeText.DateTimeUtils_YesterdayFormat, date.ToLongTimeString());
			}

			return string.Format(PelvazoTimeText.DateTimeUtils_TodayFormat, date.ToLongTimeString());
		}
	}
}
