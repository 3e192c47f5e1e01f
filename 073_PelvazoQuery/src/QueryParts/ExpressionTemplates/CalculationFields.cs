/*
 * Holds three strings, ForField, ConditionField and AsField, that an ExpressionTemplate carries in
 * its CalculationFields property; the class is serializable and has no logic.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts.ExpressionTemplates
{
    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.Query.CalculationFields, GarmeFen.Resources")]
    [PreviousTypeName("Pelvazo.Query.QueryParts.ExpressionTemplates.CalculationFields, Pelvazo.Query")]
    public class CalculationFields
    {
        public string ForField { get; set; }

        public string ConditionField { get; set; }

        public string AsField { get; set; }
    }
}
