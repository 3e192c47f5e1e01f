/*
 * Supplies an analysis query's calculations as a SerializableUnknownTypeList of ICalculation.
 */
using Pelvazo.Olap.Query;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;


namespace GarmeFen.Portal.Controls
{
	public delegate SerializableUnknownTypeList<ICalculation> GetCalculationsDataSource(AnalysisQuery query);
}
