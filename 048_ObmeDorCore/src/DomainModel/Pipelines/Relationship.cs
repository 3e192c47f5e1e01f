/*
 * Base behaviour shared by cube and flexible relationships: naming, primary key lookup and schema
 * validation, all read from an IRelationshipState. A relationship's name defaults to the display
 * name of the pipeline its primary key reference resolves to, and only a name that differs from
 * that default is stored. Extension methods resolve the primary key pipeline and dispatch on the
 * concrete relationship kind.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational.Profiling;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[UsedInTypeScript]
	public abstract class Relationship : IRelationship
	{
		private IRelationshipState _State;
		private IPipelineReferenceFactory _PipelineReferenceFactory;

		protected Relationship(IRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory) {
			_State = state;
			_PipelineReferenceFactory = pipelineReferenceFactory;
		}

		public LocalizableString Name {
			get => _State.Name ?? DefaultName;
			// Setting a value equal to the default, ignoring case, stores null. For example, with
			// a primary key pipeline shown as Customers, setting customers stores null, and the
			// getter then returns Customers and follows later renames of that pipeline.
			set => _State.Name = EqualsDefaultName(value) ? null : value;
		}
		public IPipelineReference PrimaryKeyReference {
			// A new pipeline reference is created from the stored state on every read.
			get => _State.PrimaryKeyReferenceState == null ? null : _PipelineReferenceFactory.CreatePipelineReference(_State.PrimaryKeyReferenceState);
		}
		public abstract IReadOnlyList<ILocalColumnReference> LocalColumns();
		public abstract IReadOnlyList<IRemoteColumnReference> RemoteColumns();
		public RelationshipId Id => _State.Id;
		public bool IsDefaultRelationship => IsDefaultName || EqualsDefaultName(Name);
		public LocalizableString Description => _State.Description;
		public bool IsDefaultName => _State.Name is null;
		/// <summary>
		/// True when every local column is found by ColumnId in the schema, which includes a
		/// relationship with no local columns; a column that matches only by name counts as
		/// missing.
		/// </summary>
		public bool IsRelationshipValidForSchema(IPipelineTableSchema schema) => LocalColumns().All(c => c.Resolve(schema) != null);
		public RelationshipOrigin DetectionOrigin => _State.DetectionOrigin;
		public double DetectionScore => _State.DetectionScore;

		private bool EqualsDefaultName(ILocalizableString name) => (name?.DefaultCultureValue).EqualsIgnoreCase(DefaultName.DefaultCultureValue);
		/// <summary>
		/// Empty when there is no primary key reference or it does not resolve.
		/// </summary>
		private LocalizableString DefaultName => 
				PrimaryKeyReference?.Resolve()?.Name.Display ?? LocalizableString.Empty;
	}

	public static class RelationshipExtensions
	{
		public static IPipeline ResolvePrimaryKey(this IRelationship relationship) =>
			relationship.PrimaryKeyReference?.Resolve();

		public static bool IsSelfRelationship(this IRelationship relationship, IPipeline fkPipeline) {
			if (fkPipeline == null) throw new ArgumentNullException(nameof(fkPipeline));
			return fkPipeline.Equals(relationship.ResolvePrimaryKey());
		}
	}

	public static class RelationshipVisitorExtensions
	{
		/// <summary>
		/// Match the discriminator.
		/// </summary>
		[Pure]
		public static T Match<T>(this IRelationship relationship, [InstantHandle] Func<ICubeRelationship, T> cube, [InstantHandle] Func<IFlexibleRelationship, T> flex)
		{
			switch (relationship) {
				case ICubeRelationship cubeModel: return cube(cubeModel);
				case IFlexibleRelationship flexModel: return flex(flexModel);
				default: throw new ArgumentOutOfRangeException(nameof(relationship));
			}
		}

		/// <summary>
		/// Match the discriminator.
		/// </summary>
		public static void Switch(this IRelationship relationship, [InstantHandle] Action<ICubeRelationship> cube, [InstantHandle] Action<IFlexibleRelationship> flex)
		{
			switch (relationship) {
				case ICubeRelationship cubeModel:
					cube(cubeModel);
					break;
				case IFlexibleRelationship flexModel:
					flex(flexModel);
					break;
				default: throw new ArgumentOutOfRangeException(nameof(relationship));
			}
		}
	}
}
