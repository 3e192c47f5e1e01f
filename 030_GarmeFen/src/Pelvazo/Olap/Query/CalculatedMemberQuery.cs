using System;
using GarmeFen.Core.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// The query a calculated member is designed and tried in: one instance of the member on
    /// columns (CalcMemberInstanceGuid finds it), with the member's drill-through override set and
    /// caption member carried beside the axes. Written from its callers (CalculatedMemberExtractor,
    /// PelvazoCalculatedMemberQueryPartExecutionValidator, 028's calculated-member designer).
    /// </summary>
    [Serializable]
    public class CalculatedMemberQuery : AnalysisQuery
    {
        public SetList DrillthroughOverrideSet { get; set; } = new SetList();

        public SerializableUnknownType<IMember> Caption { get; set; } = new SerializableUnknownType<IMember>();

        public Guid CalcMemberInstanceGuid { get; set; }

        public static CalculatedMemberQuery Create(PelvazoCalculatedMember calculatedMember)
        {
            var instance = new PelvazoCalculatedMemberInstance(new ResourceReference<PelvazoCalculatedMember>(calculatedMember));
            var query = new CalculatedMemberQuery
            {
                DrillthroughOverrideSet = calculatedMember.DrillthroughOverrideSet ?? new SetList(),
                Caption = calculatedMember.Caption ?? new SerializableUnknownType<IMember>(),
                CalcMemberInstanceGuid = instance.Guid
            };
            query.Axes.Add(new Axis(AxisEnum.Columns, new MemberSet(instance)));
            query.Axes.Add(new Axis(AxisEnum.Rows));
            return query;
        }
    }
}
