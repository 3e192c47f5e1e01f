/*
 * Refers to a template instance by id, and to the placeholder helpers around it by state pocket
 * keys, so only the id and keys are serialized. The subjacent helper and the template instance are
 * cached lazily in non-serialized fields, and Initialize clears both. Using the subjacent helper's
 * designer query, it lists the sets, set components and KPI pins that a template instance may
 * reference, excluding itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.QueryDesign;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls
{
	[Serializable]
	public class TemplateInstanceInfo
	{
		[NonSerialized]
		private PlaceholderHelper _subjacentHelper;
		[NonSerialized]
		private TypedTemplateInstance _templateInstance;

		public TemplateInstanceInfo(Guid templateInstanceId, string subjacentHelperStatePocketKey)
		{
			this.Id = templateInstanceId;
			this.SubjacentHelperStatePocketKey = subjacentHelperStatePocketKey;
		}

		public TemplateInstanceInfo(Guid templateInstanceId, PlaceholderHelper subjacentHelper)
			: this(templateInstanceId, subjacentHelper.StatePocketKey)
		{
			_subjacentHelper = subjacentHelper;
		}

		public Guid Id { get; set; }

		public string SubjacentHelperStatePocketKey { get; set; }

		public string PlaceholderHelperStatePocketKey { get; set; }

		public void Initialize()
		{
			_subjacentHelper = null;
			_templateInstance = null;
		}

		public TemplateInstanceQueryPlaceholderHelper PlaceholderHelper
		{
			get
			{
				return (TemplateInstanceQueryPlaceholderHelper)GarmeFen.Portal.Controls.PlaceholderHelper.FromStatePocketKey(this.PlaceholderHelperStatePocketKey);
			}
		}

		public PlaceholderHelper SubjacentHelper
		{
			get
			{
				if (_subjacentHelper == null)
					_subjacentHelper = GarmeFen.Portal.Controls.PlaceholderHelper.FromStatePocketKey(this.SubjacentHelperStatePocketKey);
				return _subjacentHelper;
			}
		}

		public MdxQuery Query
		{
			get
			{
				// Designer query state is ensured before every read of DesignerQuery.
				this.SubjacentHelper.EnsureDesignerQueryState(true, false);
				return this.SubjacentHelper.DesignerQuery;
			}
		}

		public ICubeConnectionInfo Connection
		{
			get
			{
				return this.SubjacentHelper.Connection;
			}
		}

		public TypedTemplateInstance TypedTemplateInstance
		{
			get
			{
				if (_templateInstance == null)
					_templateInstance = (TypedTemplateInstance)this.SubjacentHelper.FindQueryPart(this.Id);
				return _templateInstance;
			}
		}

		public IEnumerable<IQueryPart> GetReferenceableSets()
		{
			IEnumerable<IQueryPart> ret = this.Query.RecurseOnQuery(qp => qp is IReferenceableSet);

			var ax = this.Query as AnalysisQuery;
			if (ax != null)
				ret = ret.Except(ax.Axes.SelectMany(a => a.TemplateInstances.SelectMany(ti => ti.RecurseOnQuery(qp => qp is IReferenceableSet, null, null, null, null, out bool unused))));

			ret = ret.Where(s => !s.IfIs((SetTemplateInstance sti) => sti.TemplateInstance.IsReferenceTemplate));

			// The ancestry of this instance plus its own id are excluded, so an instance cannot
			// reference itself or anything that contains it.
			var ascendantIds = this.Query.GetAncestry(this.TypedTemplateInstance.Guid).Select(qp => qp.Guid).Append(Id);
			ret = ret.Where(s => !ascendantIds.Contains(s.Guid));

			if (PortalSwitch.FunctionReferencesOnly.Enabled)
			{
				IEnumerable<IQueryPart> ret2 = ret.OfType<TypedTemplateInstance>();
				return ret2;
			}
			return ret;
		}

		public IReadOnlyList<IQueryPart> GetReferenceableSetComponents()
		{
			var ret = this.Query.RecurseOnQuery((IQueryPart qp) => (qp as IReferenceableSetComponent)?.CanBeReferenced ?? false);

			var ay = this.Query.GetAncestry(this.TypedTemplateInstance.Guid);
			var ascendantIds = ay.Select(qp => qp.Guid).Append(Id);

			ret.Extract(qp => ascendantIds.Contains(qp.Guid));

			// remove pin expression involved components
			var pin = ay.OfType<KpiPinTemplateInstance>().FirstOrDefault();
			if (pin != null)
			{
				bool dummy;
				// Every part inside the first KpiPinTemplateInstance in the ancestry is also taken
				// out of the result.
				pin.RecurseOnQuery(_p => true, null, null, null, null, out dummy).ForEach(qp => ret.Extract(sc => sc.Guid == qp.Guid));
			}

			// With FunctionReferencesOnly enabled, only template instances and formula members
			// holding a single numeric template instance are kept.
			return PortalSwitch.FunctionReferencesOnly.Enabled
			            ? (IReadOnlyList<IQueryPart>)ret.Where(sc => sc is TypedTemplateInstance || sc.IsFormulaMemberContainingSingleNumericTemplateInstance()).ToArray()
			            : ret;
		}

		public IEnumerable<IQueryPart> GetReferenceableKpiPins()
		{
			return
				this.Query.RecurseOnQuery(qp => qp is KpiPinTemplateInstance)
				.Where(innerQueryPart => innerQueryPart.Guid != Id)
				;
		}
	}
}
