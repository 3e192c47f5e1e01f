/*
 * Adapts the query placeholder helper to slicer resources. The slicer is reached through a
 * resource reference held in the state pocket. The helper's query is the slicer's available-set
 * query for the current connection, and it is rebuilt whenever the connection changes. A layers
 * placeholder takes its tab parts and add actions from SlicerQuery and SlicerQueryBuilder, and the
 * single placeholder is treated as containing every query part. The slicer-type context menu item
 * is handled here. Diagnosis switches to the first connection whose available-set query holds a
 * diagnosable exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Presentation;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// A class to help wrap up <see cref="Slicer"/> resources.
	/// </summary>
	public class SlicerQueryPlaceholderHelper : QueryPlaceholderHelper
	{
		public Slicer ResourceInstance
		{
			get
			{
				// Reads through the stored reference on every access. It throws
				// NullReferenceException when no reference is stored, and InvalidCastException
				// when the resource is not a Slicer.
				return (Slicer) this.ResourceReference.ResourceForWrite;
			}
		}

		public IResourceReference ResourceReference
		{
			get
			{
				// The as cast yields null when the key is absent or holds something other than an
				// IResourceReference.
				return this.StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] as IResourceReference;
			}
			set => this.StatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] = value;
		}

		/// <summary>
		/// With a null reference the base receives an empty SlicerQuery. Otherwise it receives the
		/// slicer's available-set query for the connection's key. The reference is written to the
		/// state pocket only after the base constructor has run.
		/// </summary>
		public SlicerQueryPlaceholderHelper(IResourceReference slicerResourceReference, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController stackController, IDictionary<Guid, int> placeholderSizes) : base((MdxQuery) (slicerResourceReference != null ? ((Slicer) slicerResourceReference.ResourceForWrite).GetAvailableSetQuery(connection.Key()) : new SlicerQuery()), statePocket, connection, stackController, placeholderSizes)
		{
			this.ResourceReference = slicerResourceReference;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="SlicerQueryPlaceholderHelper"/> that uses an unknown resource.
		/// </summary>
		/// <param name="statePocket">The state pocket to read the 
		/// query from.</param>
		public SlicerQueryPlaceholderHelper(IStatePocket statePocket)
			: base(statePocket) { }

		/// <summary>
		/// The new connection to use.
		/// </summary>
		/// <param name="connection">The new connection.</param>
		public void ChangeConnection(ICubeConnectionInfo connection)
		{
			this.Connection = connection;
			// UpdateQuery reads Connection, so the connection must be assigned first.
			this.UpdateQuery();
		}

		/// <summary>
		/// Sets the query to the slicer's available set query for the current connection.
		/// </summary>
		public void UpdateQuery()
		{
			this.Query = this.ResourceInstance.GetAvailableSetQuery(this.Connection.Key());
		}

		private static SetList GetLayersDataSource(MdxQuery query)
		{
			// Throws InvalidCastException unless the query is a SlicerQuery.
			return ((SlicerQuery) query).Layers;
		}

		/// <summary>
		/// A method to construct a layers query placeholder from a query placeholder.
		/// </summary>
		/// <returns>The query placeholder.</returns>
		public SetListQueryPlaceholder AddLayersQueryPlaceholder(QueryPlaceholder placeholder)
		{
			// The default and secondary templates are set on the placeholder before it is wrapped
			// as a set-list placeholder.
			placeholder.DefaultTemplate = SystemResources.Slicer;
			placeholder.SecondaryTemplate = SystemResources.InsertFunction;
			return this.AddSetListQueryPlaceholder(placeholder, GetLayersDataSource, LayersAddSet, LayersAddSets, InlineTemplateType.SetList);
		}

		private static AddSet LayersAddSet(PlaceholderHelper helper, QueryBuilder queryBuilder)
		{
			return ((SlicerQueryBuilder) queryBuilder).AddLayerSet;
		}

		private static AddSets LayersAddSets(PlaceholderHelper helper, QueryBuilder queryBuilder)
		{
			return ((SlicerQueryBuilder) queryBuilder).AddLayerSets;
		}

		protected override void AddMeasureGroupActions(ActionCollection response) { }

		public override void ApplyTemplateInstance(TypedTemplateInstance templateInstance)
		{
			base.ApplyTemplateInstance(templateInstance);
			// Runs on the same instance after the base method has applied it.
			SlicerQueryBuilder.EnsureSingleHierarchy(templateInstance);
		}

		public override TypedQueryPlaceholder FindPlaceholderContainingQueryPart(Guid queryPartId)
		{
			// The id is ignored. Single returns the only placeholder and throws if there are none
			// or more than one.
			return this.QueryPlaceholders.Single();
		}

		protected override ActionCollection TypedContextMenuItemSelected(TypedQueryPlaceholder placeholder, PelvazoOptionItemBase contextMenuItem,
																		 TabDropInfo actionInfo, int tabIndex)
		{
			if (contextMenuItem.Name == typeof (SlicerType))
			{
				// The item's Value must name a SliceGroupTypes member, or Enum.Parse throws. Each
				// target tab's dimensionality gets that group type on the slicer and is marked
				// modified. The response is then built from an empty result.
				var sliceGroupType = (SliceGroupTypes) Enum.Parse(typeof (SliceGroupTypes), contextMenuItem.Value);
				foreach (var tabQp in actionInfo.TargetTabIds.Select(this.FindQueryPart))
				{
					this.ResourceInstance.ChangeSliceGroupType(this.Connection, tabQp.Dimensionality, sliceGroupType);
					tabQp.SetModified(true);
				}
				return this.BuildDesignPlaceholderResponse(actionInfo, new QueryModificationResult());
			}
			else
			{
				return base.TypedContextMenuItemSelected(placeholder, contextMenuItem, actionInfo, tabIndex);
			}
		}

		public override IPlaceholderTabContext GetTabContext(TabMenuItemsArgs request)
		{
			return new SlicerPlaceholderTabContext(request, this);
		}

		[CanBeNull]
		public QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis(IEnumerable<ICubeConnectionInfo> connections)
		{
			foreach (var connection in connections)
			{
				// Connections are tried in order, and the first one with a diagnosable exception
				// becomes the current connection. Null means no connection had one, including when
				// the sequence is empty.
				var exception = ((MdxQuery) this.ResourceInstance.GetAvailableSetQuery(connection.Key())).LastDiagnosableException;
				if (exception != null)
				{
					this.ChangeConnection(connection);
					return new QueryPlaceholderDiagnosis(this, exception);
				}
			}
			return null;
		}

		protected override DropHandlerFactory DropHandlerFactory
		{
			get
			{ 
				return new SlicerDropHandlerFactory(this);
			}
		}

		protected override bool IsSlicerPlaceholderHelper
		{
			get { return true; }
		}
	}
}
