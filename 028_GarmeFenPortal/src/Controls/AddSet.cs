/*
 * Callback that takes a set and a target index and returns an int result to the caller.
 */
using System.Collections.Generic;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;
using System.Web.Script.Serialization;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate int AddSet(ISet set, int index);
}
