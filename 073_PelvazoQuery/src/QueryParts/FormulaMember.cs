/*
 * Wraps a Formula as a set component that can act as a calculated member. Its dimensionality is
 * derived from the formula's components by CalculateDimensionality. That method picks one
 * hierarchy shared by every tuple group of components, otherwise the first non-measures hierarchy,
 * otherwise [Measures]. When the formula has exactly one component, Name, Caption, Description and
 * the Update methods forward to that component; otherwise they use the base values. A member built
 * with a template field container name shows that name as its caption instead.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Pelvazo.Collections;
    using Pelvazo.Serialization;

    [Serializable]
    [DebuggerDisplay("FormulaMember: {Caption} ({Formula.Components.Count} components)")]
    [PreviousTypeName("Pelvazo.Olap.Query.FormulaMember, GarmeFen.Resources")]
    public class FormulaMember : SetComponentBase, IReferenceableSetComponent, IFormulaContainer
    {
        public string InternalFormulaMarker
        {
            get { return _internalFormulaMarker; }
            set { _internalFormulaMarker = value; }
        }

        /// <summary>
        /// Recomputed on each read; a null Formula yields an empty list.
        /// </summary>
        public override List<string> Dimensionality
        {
            get
            {
                return Formula != null
                    ? CalculateDimensionality(Formula, false)
                    : new List<string>();
            }
        }

        /// <summary>
        /// Always empty, so nothing is subtracted from a formula member's static dimensionality
        /// when it is itself a component of another formula.
        /// </summary>
        public override List<string> CurrentMemberDimensionality
        {
            get { return new List<string>(); }
        }

        public override List<string> DynamicDimensionality
        {
            get
            {
                return Formula != null
                    ? CalculateDimensionality(Formula, true)
                    : new List<string>();
            }
        }

        public override bool MustExecuteForDimensionality
        {
            get { return false; }
        }

        /// <summary>
        /// Static mode drops the hierarchies a component uses only as current member. Dynamic mode
        /// takes DynamicDimensionality unchanged.
        /// </summary>
        private static IEnumerable<string> GetDimensionalityForFormulaComponent(IQueryPart queryPart, bool onDynamicDimensionality)
        {
            return onDynamicDimensionality
                ? queryPart.DynamicDimensionality
                : queryPart.Dimensionality.Except(queryPart.CurrentMemberDimensionality);
        }

        /// <summary>
        /// Returns at most one hierarchy. Groups [A] and [A,B] share A, giving [A]. Groups [A] and
        /// [B] share nothing, so the first non-[Measures] hierarchy across all components, A, is
        /// used. If no such hierarchy exists, the result is [Measures].
        /// </summary>
        public static List<string> CalculateDimensionality(Formula formula, bool useDynamicDimensionality)
        {
            // This early exit reads raw Dimensionality, not the list with current-member
            // hierarchies removed. Components whose only hierarchies are current-member ones
            // therefore pass it, produce empty lists and end in the [Measures] fallback. A formula
            // with no dimensionality at all returns an empty list.
            if (NoComponentsHaveDimensionality(formula, useDynamicDimensionality))
                return new List<string>();

            // Split receives the not-in-tuple test as its predicate. The hierarchies of each
            // resulting group's components are concatenated into one list per group.
            var tupleDimensionalities = formula.Components
                .Split(qp => !InTuple(qp))
                .Select(t => t
                    .SelectMany(qp => GetDimensionalityForFormulaComponent(qp, useDynamicDimensionality)).ToList()).ToList();

            // Distinct candidates are tried in order of first appearance, and the first one
            // present in every group's list wins.
            var commonDimension = tupleDimensionalities.Flatten().Distinct().FirstOrDefault(h => tupleDimensionalities.All(d => d.Contains(h)));

            var d = new List<string>();
            if (commonDimension != null)
            {
                d.Add(commonDimension);
            }
            else
            {
                // Fallback when no hierarchy is common to all groups: the first hierarchy of any
                // component other than [Measures].
                d.AddRange(formula.Components
                    .SelectMany(qp => GetDimensionalityForFormulaComponent(qp, useDynamicDimensionality))
                    .Where(h => h != "[Measures]")
                    .Take(1));

                if (d.Count == 0)
                    d.Add("[Measures]");
            }
            return d;
        }

        /// <summary>
        /// Set components and non-constant numeric template instances count as tuple members.
        /// Anything else, including a constant numeric instance, does not.
        /// </summary>
        private static bool InTuple(IQueryPart qp)
        {
            if (qp is ISetComponent) return true;

            var nti = qp as NumericTemplateInstance;
            return nti != null && !QueryPart.IsConstant(nti);
        }

        private static bool NoComponentsHaveDimensionality(Formula formula, bool onDynamicDimensionality)
        {
            return formula.Components.All(c => (onDynamicDimensionality ? c.DynamicDimensionality : c.Dimensionality).None());
        }

        public LocalizableString TemplateFieldContainerName { get; set; }

        public bool TemplateFieldContainer { get; set; }

        /// <summary>
        /// Requires at least one component. The value SingleOrDefaultIfMore gives for the
        /// components must not be the Constant or the ReferenceMember system template.
        /// </summary>
        public virtual bool CanBeReferenced
        {
            get
            {
                return this.Formula.Components.Any() &&
                       !this.Formula.Components.SingleOrDefaultIfMore().IsSystemTemplate(SystemResources.Constant) &&
                       !this.Formula.Components.SingleOrDefaultIfMore().IsSystemTemplate(SystemResources.ReferenceMember);
            }
        }

        /// <summary>
        /// With exactly one component, the name is that component's, so renaming the component
        /// renames the member.
        /// </summary>
        public override LocalizableString Name
        {
            get
            {
                return this.Formula.Components.IsSingular()
                    ? this.Formula.Components.First().Name
                    : base.Name;
            }

            // With a single component the name is written to it and base.Name is left untouched.
            // With no Formula, no components or several, the name goes to base.
            set
            {
                if (this.Formula != null && this.Formula.Components.IsSingular())
                {
                    this.Formula.Components.First().Name = value;
                }
                else
                {
                    base.Name = value;
                }
            }
        }

        /// <summary>
        /// A template field container takes precedence and yields null if its name is null.
        /// Otherwise a sole component's caption is used, else the base caption.
        /// </summary>
        public override string Caption
        {
            get
            {
                return this.TemplateFieldContainer
                    ? this.TemplateFieldContainerName?.Value
                    : this.Formula.Components.IsSingular()
                        ? this.Formula.Components.First().Caption
                        : base.Caption;
            }
        }

        /// <summary>
        /// Empty unless the formula has exactly one component, whose description is returned as is.
        /// </summary>
        public override LocalizableString Description
        {
            get
            {
                return !this.Formula.Components.IsSingular()
                    ? LocalizableString.Empty
                    : this.Formula.Components.First().Description;
            }
        }

        /// <summary>
        /// Does nothing unless there is exactly one component; the update is delegated to it.
        /// UpdateDescription below follows the same rule.
        /// </summary>
        public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.Formula.Components.IsSingular())
                this.Formula.Components.First().UpdateName(cubeDef, queryParts);
        }

        public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
        {
            if (this.Formula.Components.IsSingular())
                this.Formula.Components.First().UpdateDescription(cubeDef, queryParts);
        }

        /// <summary>
        /// Default marker; the InternalFormulaMarker property reads and writes this field directly.
        /// </summary>
        private string _internalFormulaMarker = QueryConstants.PelvazoMemberMarker;

        public Formula Formula { get; set; }
        
        public FormulaMember()
        {
        }

        public FormulaMember(Formula formula)
            : this()
        {
            Formula = formula;
        }

        /// <summary>
        /// Sets TemplateFieldContainer, so Caption returns the given name instead of anything from
        /// the formula.
        /// </summary>
        public FormulaMember(Formula formula, LocalizableString templateFieldContainerName)
            : this(formula)
        {
            TemplateFieldContainerName = templateFieldContainerName;
            TemplateFieldContainer = true;
        }

        /// <summary>
        /// Wraps the instance as the sole component of a new numeric formula, so Name, Caption and
        /// Description come from it.
        /// </summary>
        public FormulaMember(TypedTemplateInstance typedTemplateInstance)
            : this(new Formula(FormulaType.Numeric, typedTemplateInstance))
        {
        }

        public FormulaMember(FormulaType type, params IQueryPart[] formulaComponents)
            : this(new Formula(type, formulaComponents))
        {
        }

        public override T Accept<T>(IQueryPartVisitor<T> visitor)
        {
            return visitor.FormulaMember(this);
        }

        /// <summary>
        /// Only numeric formulas are reported invalid; the cube definition is not consulted.
        /// </summary>
        public override bool IsInvalidInSubCube(ICubeDefinition cubeDef)
        {
            return this.Formula.Type == FormulaType.Numeric;
        }
    }
}
