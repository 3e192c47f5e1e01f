/*
 * Decides whether a financial dimension and an org hierarchy describe the same organization type.
 * It maps the dimension's view name to an organization type and compares that type with the
 * hierarchy's.
 */
using System;
using System.Collections.Generic;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchyFinancialDimensionCorrespondenceJudge
    {
        /// <summary>
        /// Keys are matched ordinally, ignoring case. No entry maps to LegalEntity or None, so
        /// hierarchies of those types never correspond to any dimension.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, OrganizationType> OrgHierarchyFinancialDimensionMap =
            new Dictionary<string, OrganizationType>(StringComparer.OrdinalIgnoreCase)
            {
                {"DIMATTRIBUTEOMBUSINESSUNIT", OrganizationType.BusinessUnit},
                {"DIMATTRIBUTEOMCOSTCENTER", OrganizationType.CostCenter},
                {"DIMATTRIBUTEOMDEPARTMENT", OrganizationType.Department},
                {"DIMATTRIBUTEOMVALUESTREAM", OrganizationType.ValueStream},
                {"DIMATTRIBUTERETAILCHANNEL", OrganizationType.RetailChannel}
            };

        public bool IsCorresponding(IDynamicsAxDimension financialDimension,
            DynamicsAxOrgHierarchy orgHierarchy)
        {
            // For example, view name "DimAttributeOmCostCenter" finds CostCenter, giving true for
            // a CostCenter hierarchy and false for a Department hierarchy. A view name missing
            // from the map always gives false.
            return OrgHierarchyFinancialDimensionMap.TryGetValue(financialDimension.ViewName, out var type)
                && type == orgHierarchy.OrganizationType;
        }
    }
}
