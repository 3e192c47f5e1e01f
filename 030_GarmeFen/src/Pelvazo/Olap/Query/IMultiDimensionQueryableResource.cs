/*
 * Declares two enums for time comparisons: ParallelLevel names a calendar granularity, and
 * PreviousType chooses which earlier member, if any, a value is compared with.
 */
using System.Collections.Generic;
using Pelvazo.Serialization;
using System.Runtime;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using GarmeFen.Core;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Amo;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Security;
using Node = System.Collections.Generic.KeyValuePair<Pelvazo.Query.CubeModel.ICubeDefinition, Pelvazo.Serialization.SerializableUnknownType<Pelvazo.Query.QueryParts.IQueryPart>>;
using MdxClass = Pelvazo.Mdx.MdxClass;
using Maybe = Pelvazo.Collections.Maybe<GarmeFen.Core.BclTimeZoneId>;
using PT = Pelvazo.Query.QueryParts.IQueryPart;
using MV = System.Collections.Generic.KeyValuePair<Pelvazo.Mdx.MdxClass.IMdxObject, Pelvazo.Mdx.MdxClass.IMdxObject>;
using IQP = System.Collections.Generic.IEnumerable<Pelvazo.Query.QueryParts.IQueryPart>;
using Pelvazo.Time;
using Pelvazo.Exceptions;
using Pelvazo.Collections;
using Pelvazo.Localization;
using GarmeFen.Resources.Kpis;

namespace Pelvazo.Olap.Query
{
	/// <summary>
	/// LocalizableEnum ties this enum to the KPI text resources.
	/// </summary>
	[LocalizableEnum(typeof(ResourcesKpiText))]
	public enum ParallelLevel
	{
		/// <summary>
		/// Members run from coarsest to finest period, so their default values 0 to 4 rise as the
		/// period narrows; reordering them changes those values.
		/// </summary>
		Year,     
		HalfYear,
		Quarter,
		Month,
		Week,
	}

	public enum PreviousType
	{
		/// <summary>
		/// None is the default value 0, so an unset PreviousType means no previous comparison.
		/// </summary>
		None,
		PreviousMemberInPeriod,
		ParallelMemberInPreviousPeriod,
	}
}
