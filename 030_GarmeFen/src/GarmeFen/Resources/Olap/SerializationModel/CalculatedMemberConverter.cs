/*
 * Turns a domain calculated member into its serialized record. Formula, sets and caption go
 * through QueryConverter with the given query options, and the numeric calculation order is turned
 * into a readable name.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap.SerializationModel
{
    /// <summary>
    /// Registered as a single instance under both its own type and the domain converter interface.
    /// </summary>
    [SingleInstance(As = new[] { typeof(CalculatedMemberConverter), typeof(IDomainResourceConverter<PelvazoCalculatedMember>) })]
    public class CalculatedMemberConverter : IDomainResourceConverter<PelvazoCalculatedMember>
    {
        // The interface path always uses default query serialization options.
        public Resource ToSerialized(PelvazoCalculatedMember domain)
        {
            return ToSerializedCalculatedMember(domain);
        }

        public static CalculatedMember ToSerializedCalculatedMember(PelvazoCalculatedMember domain, QuerySerializationOptions queryOptions = default)
        {
            // Optional parts map to null when either the wrapper or its Value is null; the measure
            // group name goes through NullIfEmpty.
            var serialized = new CalculatedMember
            {
                Formula = QueryConverter.ToSerializedFormula(domain.Formula, queryOptions),
                ParentSetComponent = domain.ParentSetComponent?.Value is { } parentSetComponent
                    ? QueryConverter.ToSerializedSetComponent(parentSetComponent, queryOptions)
                    : null,
                ParentMeasureGroup = domain.MeasureGroup?.MeasureGroupName.NullIfEmpty(),
                DrillthroughOverrideSet = QueryConverter.ToSerializedSets(domain.DrillthroughOverrideSet, queryOptions),
                Caption = domain.Caption?.Value is { } caption ? QueryConverter.ToSerializedSetComponent(caption, queryOptions) : null,
                NumberFormat = NumberFormatConversion.ToSerializedNumberFormat(domain.NumberFormat),
                CalculationOrder = ToFriendlyCalculationOrder(domain.CalculationOrder),
                DisplayFolder = domain.DisplayFolder?.Value,
                MarkForReview = domain.PromptOnImport
            };
            {
                // The record is passed with the domain object to
                // WithSerializedOlapResourceProperties, and that call's result is what callers
                // get.
                return serialized.WithSerializedOlapResourceProperties(domain);
            }
        }

        // Known orders get names: 0 is None, 1000 PreAggregation, 2000 Aggregation, 3000
        // PostAggregation. Any other value, e.g. 1500, comes back as its digits, "1500".
        private static string ToFriendlyCalculationOrder(uint calculationOrder)
        {
            const uint aggregateExpression = 1000;
            const uint aggregateCalculatedMembers = 2000;
            const uint afterChildrenCalculatedMember = 3000;

            return calculationOrder switch
            {
                0 => "None",
                aggregateExpression => "PreAggregation",
                aggregateCalculatedMembers => "Aggregation",
                afterChildrenCalculatedMember => "PostAggregation",
                _ => calculationOrder.ToString()
            };
        }
    }
}
