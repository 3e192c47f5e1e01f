/*
 * Gives query code the current date as seen in a given NodaTime time zone, behind an interface
 * that callers can substitute.
 */
using System;
using NodaTime;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Uniques;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query
{
	public interface ICurrentQueryDateProvider
	{
		DateTime CurrentDate(DateTimeZone zone);
	}
}
