<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The KPI designer: the controls KpiView binds (the query placeholders in their cells, the parallel-level choice and the KPI's image). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<div id="divQueryPlaceholders" runat="server">
    <bi:PelvazoUpdatePanel ID="ParallelLevelDropDown" runat="server">
        <ContentTemplate>
            <div id="divParallelLevelDropDown" runat="server"></div>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
    <table>
        <tr>
            <td id="tdFilters" runat="server">
                <bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
            </td>
            <td id="tdBoundaries" runat="server">
                <bi:QueryPlaceholder ID="boundariesPlaceholder" runat="server" />
                <bi:QueryPlaceholder ID="anchorPlaceholder" runat="server" />
            </td>
            <td id="tdPlaceholderBin" runat="server">
                <bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
            </td>
            <td id="tdPins" runat="server">
                <bi:QueryPlaceholder ID="actualPlaceholder" runat="server" />
                <bi:QueryPlaceholder ID="targetPlaceholder" runat="server" />
                <bi:QueryPlaceholder ID="othersPlaceholder" runat="server" />
            </td>
            <td id="tdDisplay" runat="server">
                <asp:Image ID="kpiImage" runat="server" />
            </td>
        </tr>
    </table>
</div>
