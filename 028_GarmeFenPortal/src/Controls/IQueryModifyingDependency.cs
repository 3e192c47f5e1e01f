using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Portal.Presentation.Resource;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection.ClassTypes.SimpleTypes;
using Pelvazo.Utilities.Core.Reflection;
using Securable = Pelvazo.Query.QueryParts.Securable;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Reports whether a query modifier changed.
	/// </summary>
	public interface IQueryModifyingDependency
	{
		bool ModifierChanged { get; }
	}
}
