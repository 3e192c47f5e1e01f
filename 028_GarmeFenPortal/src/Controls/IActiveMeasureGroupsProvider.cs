/*
 * Returns information about active measure groups without taking inputs. An implementation must
 * draw any query context from its own state or dependencies.
 */
using System.Web.UI;
using GarmeFen.Core.Resources;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;

namespace GarmeFen.Portal.Controls;

public interface IActiveMeasureGroupsProvider
{
  ActiveMeasureGroupsInfo GetMeasureGroupsInfo();
}
