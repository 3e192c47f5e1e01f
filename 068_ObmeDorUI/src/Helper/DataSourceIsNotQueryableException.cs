using System;

namespace ObmeDor.UI.Helper
{
	/// <summary>Represents an error with a non-queryable data source.</summary>
	public class DataSourceIsNotQueryableException : Exception
	{
		/// <summary>
		/// Uses a fixed message; the constructor takes no details about the data source.
		/// </summary>
		public DataSourceIsNotQueryableException()
			: base("Data source is not a queryable data source")
		{
		}
	}
}
