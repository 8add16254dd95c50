<%@ Page Language="C#" CodeFile="NewCase.aspx.cs" Inherits="frmNewCase" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Nytt ärende</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblNewCase" runat="server" Text="Nytt ärende" /></h1>
    <asp:Panel ID="Panel1" runat="server" OnLoad="Panel1_Load">
    <table>
        <tr id="trCaseReportedBy" runat="server"><td>Anmält av</td><td>
            <asp:DropDownList ID="cmbCaseReportedBy" runat="server" DataTextField="UserFullName" DataValueField="UserLoginName" /></td></tr>
        <tr id="trUserTelephone" runat="server"><td>Telefonnummer</td><td><asp:TextBox ID="txtUserTelephone" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserTelephone" runat="server" ControlToValidate="txtUserTelephone" Enabled="false" Display="Dynamic" ErrorMessage="Ange telefonnummer" /></td></tr>
        <tr id="trUserWorkplace" runat="server"><td>Arbetsplats</td><td><asp:TextBox ID="txtUserWorkPlace" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserWorkplace" runat="server" ControlToValidate="txtUserWorkPlace" Enabled="false" Display="Dynamic" ErrorMessage="Ange arbetsplats" /></td></tr>
        <tr id="trCaseDeviceName" runat="server"><td>Datornamn</td><td><asp:TextBox ID="txtCaseDeviceName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvCaseDeviceName" runat="server" ControlToValidate="txtCaseDeviceName" Enabled="false" Display="Dynamic" ErrorMessage="Ange datornamn" /></td></tr>
        <tr><td>E-post</td><td><asp:TextBox ID="txtUserMail" runat="server" />
            <asp:CheckBox ID="chkCaseNotify" runat="server" Text="Meddela mig när ärendet ändras" />
            <asp:CustomValidator ID="cvtxtUserMail" runat="server" OnServerValidate="cvtxtUserMail_ServerValidate" Display="Dynamic" ErrorMessage="Ange e-postadress för att få meddelanden" /></td></tr>
        <tr id="trCaseGroup" runat="server"><td>Grupp</td><td>
            <asp:DropDownList ID="cmbCaseGroup" runat="server" DataSourceID="sqlCaseGroups" DataTextField="CaseGroupName" DataValueField="CaseGroupID" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></td></tr>
        <tr id="trCaseCategory" runat="server"><td>Kategori</td><td>
            <asp:DropDownList ID="cmbCaseCategory" runat="server" DataTextField="Text" DataValueField="Value" AppendDataBoundItems="true"><asp:ListItem Value="" /></asp:DropDownList></td></tr>
        <tr><td>Rubrik</td><td><asp:TextBox ID="txtCaseName" runat="server" Columns="60" />
            <asp:RequiredFieldValidator ID="rfvCaseName" runat="server" ControlToValidate="txtCaseName" Display="Dynamic" ErrorMessage="Ange en rubrik" /></td></tr>
        <tr><td>Beskrivning</td><td><asp:TextBox ID="txtCaseDescription" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></td></tr>
        <tr><td>Bifoga fil</td><td><asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSaveCase" runat="server" Text="Spara" OnClick="btnSaveCase_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Avbryt" OnClick="btnCancel_Click" CausesValidation="false" />
    </asp:Panel>

    <asp:SqlDataSource ID="sqlCaseGroups" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT CaseGroupID, CaseGroupName FROM CaseGroups ORDER BY CaseGroupName" />
    <asp:SqlDataSource ID="sqlGetUsers" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT UserLoginName, UserFullName FROM Users ORDER BY UserFullName" />
    <asp:SqlDataSource ID="sqlUserInfo" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT UserTelephone, UserMail FROM Users WHERE UserLoginName = @UserLoginName">
        <SelectParameters><asp:ControlParameter Name="UserLoginName" ControlID="cmbCaseReportedBy" PropertyName="SelectedValue" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlDevices" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" EnableViewState="false" />
    <asp:SqlDataSource ID="sqlCase" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" InsertCommand="NewCase" InsertCommandType="StoredProcedure" OnInserted="sqlCase_Inserted">
        <InsertParameters>
            <asp:ControlParameter Name="c_name" ControlID="txtCaseName" PropertyName="Text" />
            <asp:ControlParameter Name="c_description" ControlID="txtCaseDescription" PropertyName="Text" />
            <asp:SessionParameter Name="c_reportedby" SessionField="NewCaseSelectedLoginName" />
            <asp:SessionParameter Name="c_groupid" SessionField="NewCaseGroupID" Type="Int32" />
            <asp:SessionParameter Name="c_category1" SessionField="NewCaseCategory1" />
            <asp:SessionParameter Name="c_category2" SessionField="NewCaseCategory2" />
            <asp:SessionParameter Name="c_category3" SessionField="NewCaseCategory3" />
            <asp:SessionParameter Name="c_uid" SessionField="NewCaseUid" />
            <asp:SessionParameter Name="c_created" SessionField="CurrentUniversalTime" Type="DateTime" />
            <asp:ControlParameter Name="c_notify" ControlID="chkCaseNotify" PropertyName="Checked" Type="Boolean" />
            <asp:ControlParameter Name="c_notifymail" ControlID="txtUserMail" PropertyName="Text" />
            <asp:Parameter Name="c_id" Direction="Output" Type="Int32" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlGetCaseEvents" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        InsertCommand="INSERT INTO CaseEvents (CaseID, EventTime, EventUser, EventText) VALUES (@CaseID, @EventTime, @EventUser, @EventText)">
        <InsertParameters>
            <asp:SessionParameter Name="CaseID" SessionField="NewCreatedCaseId" />
            <asp:SessionParameter Name="EventTime" SessionField="UniversalTime" Type="DateTime" />
            <asp:SessionParameter Name="EventUser" SessionField="UserLoginName" />
            <asp:SessionParameter Name="EventText" SessionField="NewCaseEventText" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlDocuments" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        InsertCommand="INSERT INTO Documents (DocumentId, DocumentName, DocumentPath) VALUES (@DocumentId, @DocumentName, @DocumentPath)">
        <InsertParameters>
            <asp:SessionParameter Name="DocumentId" SessionField="NewDocumentId" />
            <asp:SessionParameter Name="DocumentName" SessionField="NewDocumentName" />
            <asp:SessionParameter Name="DocumentPath" SessionField="NewDocumentPath" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlDocLinks" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" InsertCommand="INSERT INTO DocLinks (DocumentId, LinkType, LinkId) VALUES (@DocumentId, @LinkType, @LinkId)">
        <InsertParameters>
            <asp:SessionParameter Name="DocumentId" SessionField="DocLinkDocumentId" />
            <asp:SessionParameter Name="LinkType" SessionField="DocLinkLinkType" />
            <asp:SessionParameter Name="LinkId" SessionField="DocLinkLinkId" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlCaseDevices" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" OnInserting="sqlCaseDevices_Inserting"
        InsertCommand="INSERT INTO CaseDevices (CaseID, DeviceName) VALUES (@CaseID, @DeviceName)">
        <InsertParameters>
            <asp:SessionParameter Name="CaseID" SessionField="NewCreatedCaseId" />
            <asp:SessionParameter Name="DeviceName" SessionField="NewCaseDeviceName" />
        </InsertParameters>
    </asp:SqlDataSource>
</form>
</body>
</html>
