/*
 * Models an event whose condition compares two numeric formulas with an operator, either as a
 * lasting state or as a transition. The left and right formulas are the only top-level query
 * parts. Uniques, remappable references, schema objects and required resource references are all
 * derived from their components, left first. Validation diagnoses each formula separately against
 * the event's connection, and TestEvaluate builds an evaluator chain ending in a diagnostic query
 * evaluator and runs it with the current filter providers. Filter providers are excluded from XML
 * serialization, so they exist only at run time.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using System.Collections.Generic;

using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Serialization;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Query.UniqueRemapping;

using GarmeFen.Core.Uniques;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Resources.DataSources;

using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Diagnosis;


namespace GarmeFen.Resources.Events.QueryConditionEvents
    {
    /// <summary>
	/// Model for a query-based condition
	/// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(QueryConditionEventTypeInfo))]
    public class QueryConditionEvent : OlapEvent, IFilterable, IDiagnosable, IQueryCondition, ISchemaObjectContainer, IHasCubeConnections, IUniquesContainer, IQueryPartContainer
        {
        #region Fields
        /// <summary>
        /// Both formulas start as empty numeric formulas, so a new event is never holding null
        /// here; the evaluator rejects empty formulas with a localized error.
        /// </summary>
        private Formula leftFormula = new(FormulaType.Numeric);
        private Formula rightFormula = new(FormulaType.Numeric);
        #endregion

        #region Implementation of Condition
        public Formula LeftFormula
            {
            get { return leftFormula; }
            [ForXmlSerializationOnly]
            set { leftFormula = value; }
            } // property LeftFormula

        public Formula RightFormula
            {
            get { return rightFormula; }
            [ForXmlSerializationOnly]
            set { rightFormula = value; }
            } // property RightFormula

        /// <summary>
        /// The evaluator treats GreaterThan as left &gt; right and every other operator value as
        /// left &lt; right.
        /// </summary>
        public QueryConditionOperator Operator
            {
            get;
            set;
            }

		/// <summary>
		/// When true the condition is met only on a change from false to true between two
		/// evaluations, and TestEvaluate is refused with an InvalidOperationException.
		/// </summary>
		public bool IsTransitional
			{
			get;
			set;
			}

        /// <summary>
        /// Evaluates the condition and populates any errors with a list of details.
        /// </summary>
        /// <param name="details">(Out) The details.</param>
        public bool TestEvaluate(out string details)
            {
            // The evaluator is built directly here with a diagnostic query evaluator underneath,
            // rather than taken from the container.
            var evaluator = new QueryConditionEventEvaluator(new FormulaQueryEvaluator(new DiagnosticQueryEvaluator()));
            // FilterProviders is copied to a list so the evaluation works on a snapshot of the
            // current providers.
            var result = evaluator.TestEvaluate(FilterProviders.ToList(), this);
            details = result.Details;
            return result.IsConditionMet;
            }

		/// <summary>
		/// Maps IsTransitional onto the behaviour reported to the event framework: Transition when
		/// true, State otherwise.
		/// </summary>
		public override ConditionBehavior Behavior => IsTransitional ? ConditionBehavior.Transition : ConditionBehavior.State;
        #endregion

        #region IDiagnosable Members

        /// <summary>
        /// Diagnoses this condition to ensure that it can run. Only this resource is examined, not any children or references.
        /// </summary>
        /// <remarks>This is incredibly similar to EventFramework.DiagnoseForValidation.</remarks>
        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
            {
            // Left-formula diagnoses come first, then right-formula ones; each formula gets its
            // own diagnosis container.
            return DiagnoseForValidation(diagnosisContainerFactory, LeftFormula).Concat(DiagnoseForValidation(diagnosisContainerFactory, RightFormula));
            }

        private IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory, Formula formula)
            {
            // The formula is wrapped as a one-member set list so the container has a query context
            // tied to this event's connection.
            var diagnosisContainer = diagnosisContainerFactory.ForSetList(new SetList(QueryPart.ToSet(new FormulaMember(formula))), Connection);
            // Set before Diagnose so that the flag applies to this diagnosis pass.
            diagnosisContainer.DoNotRecurseOnReferenceTemplates = true;
            diagnosisContainer.Diagnose(formula);
            return diagnosisContainer.Diagnoses;
            }

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
            {
            // Adds the references found in both formulas' components to the base references and
            // materializes them into an array to satisfy the read-only list return type.
            return base.GetRequiredResourceReferences().Concat(QueryPartTraversal.GetResourceReferences(LeftFormula.Components))
                .Concat(QueryPartTraversal.GetResourceReferences(RightFormula.Components))
                .ToArray();
            }
        #endregion

        #region Cloning
        public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
            {
            return ConnectionKeyedTopLevelQueryParts.GetSchemaObjects(connectionKey, schemaObjectFactory);
            }
        #endregion

        #region Uniques
        public IEnumerable<IRemappableReference> RemappableReferences => TopLevelQueryParts.GetQueryPartReferences();

        /// <summary>
        /// Each top-level query part is paired with this event's connection key, which is what
        /// schema-object collection keys on.
        /// </summary>
        public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts => TopLevelQueryParts.Select(qp => new ConnectionQueryPart(Connection.Key(), qp));

		/// <summary>
		/// Populates the dimensionality in the query part definition.
		/// </summary>
		public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
			{
			this.PopulateQueryPartDimensionality(dimensionalityCalculator, cubeConnectionInfo);
			}
		#endregion

		#region Implementation of IUniquesContainer
		public IEnumerable<IUnique> Uniques => TopLevelQueryParts.GetQueryPartsAsUniques();
		#endregion

		#region Implementation of IQueryPartContainer (albeit partially)
		/// <summary>
		/// Left components are followed by right components; every uniques and reference view above
		/// goes through this sequence.
		/// </summary>
		private IEnumerable<IQueryPart> TopLevelQueryParts => LeftFormula.Components.Concat(RightFormula.Components);
		#endregion

		#region Implementation of IFilterable

		[XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new();

		/// <summary>
		/// Relies on Clone producing an object that implements IConditionalEvent; the cast throws
		/// otherwise.
		/// </summary>
		public IConditionalEvent CloneEvent() => (IConditionalEvent) Clone();
		#endregion

        /// <summary>
        /// Used to specify the placeholder sizes before passing the resource to layout functions. Allows us to have the placeholder resources.
        /// go away when objects are created.
        /// </summary>
        public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; } = new();

        /// <summary>
        /// Explicit mapping so the condition interface sees the resource's Modified timestamp,
        /// which the evaluator compares with the last evaluation time.
        /// </summary>
        DateTime IQueryCondition.Modified => this.Modified;
        }
    }
