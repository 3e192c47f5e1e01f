<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ASExtensionView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dxwgv" Namespace="DevExpress.Web.ASPxGridView" Assembly="DevExpress.Web.v10.2" %>
<%-- The Analysis Services extension designer: the controls ASExtensionView binds (the assembly upload and grid, whose main-assembly check box binds per row, the unique name and the deploy and remove buttons). --%>
<bi:Upload ID="ImportUpload" runat="server" OnUploadComplete="OnImportUploadComplete" />
<div id="ViewContent" runat="server">
    <dxwgv:ASPxGridView ID="AssembliesGridView" runat="server" KeyFieldName="Name">
        <Columns>
            <dxwgv:GridViewDataColumn FieldName="Name" />
            <dxwgv:GridViewDataColumn FieldName="Version" />
            <dxwgv:GridViewDataColumn FieldName="Main">
                <DataItemTemplate>
                    <asp:CheckBox ID="SelectAsMain" runat="server" AutoPostBack="true" OnDataBinding="SelectAsMain_DataBinding" OnCheckedChanged="MainAssembly_Checked" />
                </DataItemTemplate>
            </dxwgv:GridViewDataColumn>
            <dxwgv:GridViewCommandColumn>
                <CustomButtons>
                    <dxwgv:GridViewCommandColumnCustomButton ID="Delete" Text="&#215;" />
                </CustomButtons>
            </dxwgv:GridViewCommandColumn>
        </Columns>
    </dxwgv:ASPxGridView>
    <asp:Label ID="UniqueNameLabel" runat="server" AssociatedControlID="UniqueName" />
    <asp:TextBox ID="UniqueName" runat="server" AutoPostBack="true" OnTextChanged="UniqueName_TextChanged" />
    <asp:Button ID="DeployButton" runat="server" OnClick="DeployButton_Click" />
    <asp:Button ID="RemoveButton" runat="server" OnClick="RemoveButton_Click" />
</div>
