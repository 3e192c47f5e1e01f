/*
 * Wraps an org hierarchy pipeline update failure, formatting the inner message into a localized
 * text and keeping the inner exception.
 */
using System;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;

public class OrgHierarchyUpdateException : Exception
{
    public OrgHierarchyUpdateException(Exception ex)
        : base(
            DynamicsAxOrgHierarchiesText.OrgHierarchyPipelineUpdateExceptionFormat.FormatWith(ex.Message),
            ex)
    {
    }
}
