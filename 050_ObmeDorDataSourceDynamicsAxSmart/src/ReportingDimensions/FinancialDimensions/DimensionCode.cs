/*
 * Wraps a long dimension code and converts it to and from text using the invariant culture, so
 * Decode(Encode()) returns the same value. Decode throws on non-numeric or out-of-range text.
 */
using System;
using System.Globalization;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions
{
	public class DimensionCode : TypedLong
	{
		public DimensionCode( long value ) : base( value )
		{ }

		public String Encode( )
		{
			return Value.ToString( CultureInfo.InvariantCulture );
		}

		public static DimensionCode Decode( String encoded )
		{
			return new DimensionCode( long.Parse( encoded, CultureInfo.InvariantCulture ) );
		}
	}
}
