<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.SaveAsPopup" %>
<%@ Register TagPrefix="tv" Namespace="GarmeFen.Portal.Controls.TreeViews.ResourceExplorers" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- Save as: the folder tree (a node click sets the destination), name, description and destination; SaveAsPopup wires OK and Cancel itself. --%>
<tv:ResourceTreeView ID="SaveAsExplorerTree" runat="server" />
<bi:PelvazoUpdatePanel ID="upTextBoxes" runat="server">
    <ContentTemplate>
        <div>
            <asp:Label ID="NameLabel" runat="server" AssociatedControlID="txtName" Text="Name" />
            <asp:TextBox ID="txtName" runat="server" />
            <asp:Label ID="NameRequiredLabel" runat="server" Visible="false" CssClass="ErrorLabel" />
        </div>
        <div>
            <asp:Label ID="DescriptionLabel" runat="server" AssociatedControlID="txtDescription" Text="Description" />
            <asp:TextBox ID="txtDescription" runat="server" />
        </div>
        <div>
            <asp:Label ID="DestinationLabel" runat="server" AssociatedControlID="txtDestination" Text="Destination" />
            <asp:TextBox ID="txtDestination" runat="server" />
        </div>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<asp:Button ID="Ok" runat="server" Text="OK" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" />
