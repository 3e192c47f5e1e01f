<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.ScorecardInteractive" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dxwtl" Namespace="DevExpress.Web.ASPxTreeList" Assembly="DevExpress.Web.v10.2" %>
<%-- The scorecard viewer: the controls ScorecardInteractive binds (the filter pane, the update trigger and the scorecard tree,
     whose cells bind per row; a row's title opens its linked resource). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<asp:Button ID="UpdateViewTrigger" runat="server" style="display: none" />
<div id="ScorecardViewContainer" runat="server">
    <dxwtl:ASPxTreeList ID="ScorecardTree" runat="server">
        <Columns>
            <dxwtl:TreeListDataColumn Name="Name">
                <DataCellTemplate>
                    <asp:PlaceHolder ID="LinkPlaceholder" runat="server" OnDataBinding="LinkPlaceholder_DataBinding">
                        <asp:Image ID="DrillIntoLink" runat="server" />
                        <asp:LinkButton ID="RowTitleLink" runat="server" OnCommand="RowTitleLink_Command"
                            CommandArgument='<%# Eval("Row[LinkId]") %>' Enabled='<%# Eval("Row[LinkId]") != null %>'>
                            <asp:Label ID="RowTitleText" runat="server" />
                        </asp:LinkButton>
                    </asp:PlaceHolder>
                </DataCellTemplate>
            </dxwtl:TreeListDataColumn>
            <dxwtl:TreeListDataColumn Name="Actual" FieldName="Actual" />
            <dxwtl:TreeListDataColumn Name="Target" FieldName="Target" />
            <dxwtl:TreeListDataColumn Name="Anchor" FieldName="Anchor" Visible="false" />
            <dxwtl:TreeListDataColumn Name="Variance" FieldName="Variance" Visible="false" />
            <dxwtl:TreeListDataColumn Name="Status">
                <DataCellTemplate>
                    <asp:PlaceHolder ID="StatusPlaceholder" runat="server" OnDataBinding="StatusPlaceholder_DataBinding" />
                </DataCellTemplate>
            </dxwtl:TreeListDataColumn>
            <dxwtl:TreeListDataColumn Name="Previous" FieldName="Previous" />
            <dxwtl:TreeListDataColumn Name="Trend">
                <DataCellTemplate>
                    <asp:PlaceHolder ID="TrendPlaceholder" runat="server" OnDataBinding="TrendPlaceholder_DataBinding" />
                </DataCellTemplate>
            </dxwtl:TreeListDataColumn>
            <dxwtl:TreeListDataColumn Name="Weight" FieldName="Weight" />
        </Columns>
    </dxwtl:ASPxTreeList>
</div>
