<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders.FolderView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dxwgv" Namespace="DevExpress.Web.ASPxGridView" Assembly="DevExpress.Web.v10.2" %>
<%-- The folder view: the controls FolderView binds (the uploads, the grid of the folder's items, whose name links open each
     item, and the panel shown when the folder is empty). --%>
<bi:Upload ID="FileUpload" runat="server" OnUploadComplete="OnFileUploadComplete" />
<bi:Upload ID="ImportUpload" runat="server" OnUploadComplete="OnImportUploadComplete" />
<dxwgv:ASPxGridView ID="FolderItemGridViewDX" runat="server">
    <Columns>
        <dxwgv:GridViewCommandColumn ShowSelectCheckbox="true" />
        <dxwgv:GridViewDataColumn FieldName="Name">
            <DataItemTemplate>
                <asp:LinkButton ID="ItemLink" runat="server" CssClass="ui-link" OnCommand="InteractiveResource_Click"
                    CommandArgument='<%# Eval("DataItem.Id") %>' Text='<%# Server.HtmlEncode(Eval("DataItem.Name") as string) %>' />
            </DataItemTemplate>
        </dxwgv:GridViewDataColumn>
        <dxwgv:GridViewDataDateColumn FieldName="LastModified" />
    </Columns>
</dxwgv:ASPxGridView>
<asp:Panel ID="EmptyTemplatePanel" runat="server">
    <asp:Image ID="Image1" runat="server" />
    <table>
        <tr id="GettingStartNewResourcesRow" runat="server">
            <td></td>
        </tr>
    </table>
</asp:Panel>
