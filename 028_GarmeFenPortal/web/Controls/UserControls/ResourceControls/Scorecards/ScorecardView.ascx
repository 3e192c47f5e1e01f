<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.ScorecardView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="uc" Namespace="GarmeFen.Portal.Controls.UserControls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dxwtl" Namespace="DevExpress.Web.ASPxTreeList" Assembly="DevExpress.Web.v10.2" %>
<%-- The scorecard designer: the controls ScorecardView binds (the query placeholders, the cube choice, the scorecard tree, whose
     cells bind per row, and the hidden trigger the client posts its actions through). --%>
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<div id="cubeSelection" runat="server">
    <asp:Label ID="cubeLabel" runat="server" AssociatedControlID="cubeDropDownList" />
    <asp:DropDownList ID="cubeDropDownList" runat="server" />
</div>
<bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
<bi:QueryPlaceholder ID="layersPlaceholder" runat="server" />
<bi:QueryPlaceholder ID="itemFiltersPlaceholder" runat="server" />
<bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
<div id="sidePlaceholderOuter" runat="server">
    <bi:ScorecardPlaceholder ID="scorecardItemPlaceholder" runat="server" />
</div>
<bi:PelvazoUpdatePanel ID="resourceViewPanel" runat="server">
    <ContentTemplate>
        <div id="ScorecardViewContainer" runat="server">
            <dxwtl:ASPxTreeList ID="ScorecardTree" runat="server" OnNodeExpanded="Tree1_NodeExpandedToggle" OnNodeCollapsed="Tree1_NodeExpandedToggle">
                <Columns>
                    <dxwtl:TreeListDataColumn Name="Name">
                        <DataCellTemplate>
                            <asp:PlaceHolder ID="LinkPlaceholder" runat="server" OnDataBinding="LinkPlaceholder_DataBinding">
                                <asp:Image ID="DrillIntoLink" runat="server" />
                                <asp:Image ID="RemoveLink" runat="server" />
                                <asp:Label ID="RowTitleText" runat="server" />
                                <asp:TextBox ID="RowTitleTextEdit" runat="server" />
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
                    <dxwtl:TreeListDataColumn Name="Weight">
                        <DataCellTemplate>
                            <asp:PlaceHolder ID="WeightPlaceholder" runat="server" OnDataBinding="WeightPlaceholder_DataBinding">
                                <asp:Label ID="WeightLabel" runat="server" />
                                <uc:SpinEdit ID="WeightEdit" runat="server" />
                            </asp:PlaceHolder>
                        </DataCellTemplate>
                    </dxwtl:TreeListDataColumn>
                </Columns>
            </dxwtl:ASPxTreeList>
        </div>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<bi:PelvazoUpdatePanel ID="HiddenTriggerUpdatePanel" runat="server">
    <ContentTemplate>
        <asp:Button ID="ScorecardActionTrigger" runat="server" OnClick="ActionTrigger_Click" style="display: none" />
        <asp:HiddenField ID="ActionField" runat="server" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
