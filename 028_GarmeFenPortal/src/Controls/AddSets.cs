/*
 * Callback like AddSet that takes a whole SetList and a start index and returns an int.
 */
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;
using Newtonsoft.Json;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate int AddSets(SetList sets, int index);
}
