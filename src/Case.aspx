<%@ Page Language="C#" CodeFile="Case.aspx.cs" Inherits="frmCase" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Ärende</title></head>
<body>
<form id="form1" runat="server">
    <asp:FormView ID="fvHeader" runat="server" DataSourceID="sqlGetCase">
    <ItemTemplate>
        <h1><%# Eval("CaseID") %> <%# Eval("CaseName") %></h1>
        <table>
        <tr><td>Status</td><td>
            <asp:Image ID="imgCaseStatus" runat="server" ImageUrl='<%# Util.GetImageUrl("Img" + (CaseStatus)Convert.ToInt32(Eval("CaseStatus")), Page) %>' />
            <asp:DropDownList ID="cmbCaseStatus" runat="server" SelectedValue='<%# Eval("CaseStatus") %>' AutoPostBack="true" OnSelectedIndexChanged="cmbCaseStatus_SelectedIndexChanged">
                <asp:ListItem Value="0" /><asp:ListItem Value="1" /><asp:ListItem Value="6" /><asp:ListItem Value="8" /><asp:ListItem Value="9" /><asp:ListItem Value="10" />
            </asp:DropDownList>
            <asp:TextBox ID="txtCaseStatus" runat="server" ReadOnly="true" Text='<%# Util.GetEnumTranslation(Session["DuoSTATIONLangID"].ToString(), Page, (CaseStatus)Convert.ToInt32(Eval("CaseStatus"))) %>' /></td></tr>
        <tr><td>Prioritet</td><td>
            <asp:Image ID="imgCasePriority" runat="server" ImageUrl='<%# Util.GetImageUrl("Img" + (CasePriority)Convert.ToInt32(Eval("CasePriority")), Page) %>' />
            <asp:DropDownList ID="cmbCasePriority" runat="server" SelectedValue='<%# Eval("CasePriority") %>' AutoPostBack="true" OnSelectedIndexChanged="cmbCasePriority_SelectedIndexChanged">
                <asp:ListItem Value="1" /><asp:ListItem Value="2" /><asp:ListItem Value="3" />
            </asp:DropDownList>
            <asp:TextBox ID="txtCasePriority" runat="server" ReadOnly="true" Text='<%# Util.GetEnumTranslation(Session["DuoSTATIONLangID"].ToString(), Page, (CasePriority)Convert.ToInt32(Eval("CasePriority"))) %>' /></td></tr>
        <tr><td>Grupp</td><td>
            <asp:DropDownList ID="cmbCaseGroupID" runat="server" DataSourceID="sqlCaseGroups" DataTextField="CaseGroupName" DataValueField="CaseGroupID"
                AppendDataBoundItems="true" SelectedValue='<%# Eval("CaseGroupID") %>'><asp:ListItem Value="" /></asp:DropDownList>
            <asp:TextBox ID="txtCaseGroupName" runat="server" ReadOnly="true" Text='<%# Eval("CaseGroupName") %>' /></td></tr>
        <tr><td>Handläggare</td><td>
            <asp:DropDownList ID="cmbCaseHandlers" runat="server" DataSourceID="sqlCaseHandlers" DataTextField="UserFullName" DataValueField="UserLoginName"
                AppendDataBoundItems="true" SelectedValue='<%# Eval("CaseAssignedTo") %>'><asp:ListItem Value="" /></asp:DropDownList>
            <asp:TextBox ID="txtCaseAssignedTo" runat="server" ReadOnly="true" Text='<%# Eval("CaseAssignedTo") %>' />
            <asp:ImageButton ID="imgCaseAssignedToInfo" runat="server" ImageUrl="~/Images/ImgUserInfo.gif" AlternateText="Visa handläggaren" /></td></tr>
        <tr><td>Anmält av</td><td><%# Eval("CaseReportedBy") %>
            <asp:ImageButton ID="imgCaseReportedByInfo" runat="server" ImageUrl="~/Images/ImgUserInfo.gif" AlternateText="Visa anmälaren" /></td></tr>
        <tr><td>Beräknat klart</td><td>
            <asp:TextBox ID="txtCaseCalcDateEdit" runat="server" Text='<%# Eval("CaseCalcDate", "{0:yyyy-MM-dd}") %>' />
            <asp:CustomValidator ID="cvCaseCalcDateEdit" runat="server" ControlToValidate="txtCaseCalcDateEdit" OnServerValidate="cvCaseCalcDateEdit_ServerValidate" Display="Dynamic" ErrorMessage="Ogiltigt datum" />
            <asp:TextBox ID="txtCaseCalcDate" runat="server" ReadOnly="true" Text='<%# Eval("CaseCalcDate", "{0:yyyy-MM-dd}") %>' /></td></tr>
        </table>
    </ItemTemplate>
    </asp:FormView>
    <asp:FormView ID="fvDetails" runat="server" DataSourceID="sqlGetCase" OnLoad="fvDetails_Load">
    <ItemTemplate>
        <ajaxToolkit:TabContainer ID="tcDescription" runat="server">
            <ajaxToolkit:TabPanel ID="tabDescription" runat="server" HeaderText="Beskrivning"><ContentTemplate>
                <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="8" Columns="80" Text='<%# Eval("CaseDescription") %>' />
            </ContentTemplate></ajaxToolkit:TabPanel>
            <ajaxToolkit:TabPanel ID="tabSolution" runat="server" HeaderText="Lösning"><ContentTemplate>
                <asp:TextBox ID="txtSolution" runat="server" TextMode="MultiLine" Rows="8" Columns="80" Text='<%# Eval("CaseSolution") %>' />
            </ContentTemplate></ajaxToolkit:TabPanel>
        </ajaxToolkit:TabContainer>
    </ItemTemplate>
    </asp:FormView>
    <p>
        <asp:Button ID="btnSave" runat="server" Text="Spara" OnClick="btnSave_Click" />
        <asp:Button ID="btnDontSave" runat="server" Text="Spara inte" OnClick="btnDontSave_Click" CausesValidation="false" />
        <asp:Button ID="btnCloseCase" runat="server" Text="Avsluta ärendet" OnClick="btnFinishCase_click" CausesValidation="false" />
        <asp:Button ID="btnNotFinished" runat="server" Text="Inte avslutat" OnClick="btnNotFinished_click" CausesValidation="false" />
        <asp:Button ID="btnApproved" runat="server" Text="Godkänn" OnClick="btnApproved_click" CausesValidation="false" />
        <asp:Button ID="btnNotApproved" runat="server" Text="Godkänn inte" OnClick="btnNotApproved_Click" CausesValidation="false" />
        <asp:Button ID="btnBack" runat="server" Text="Tillbaka" OnClick="btnBack_Click" CausesValidation="false" />
    </p>
    <h3>Händelser</h3>
    <asp:GridView ID="gridEvents" runat="server" DataSourceID="sqlGetCaseEvents" AutoGenerateColumns="false" OnRowCreated="gridEvents_RowCreated">
        <Columns>
            <asp:BoundField DataField="EventTime" HeaderText="Tid" />
            <asp:BoundField DataField="EventUser" HeaderText="Användare" />
            <asp:BoundField DataField="EventText" HeaderText="Händelse" />
        </Columns>
    </asp:GridView>
    <p><asp:TextBox ID="txtCaseEventText" runat="server" Columns="60" />
        <asp:Button ID="btnAddCaseEvent" runat="server" Text="Lägg till händelse" OnClick="btnAddCaseEvent_Click" CausesValidation="false" /></p>
    <h3>Dokument</h3>
    <asp:Repeater ID="repCaseDocuments" runat="server" DataSourceID="sqlCaseDocuments">
        <ItemTemplate><a href='Uploads/<%# Eval("DocumentPath") %>'><%# Eval("DocumentName") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <p><asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="btnUploadFile" runat="server" Text="Bifoga fil" OnClick="btnUpload_Click" CausesValidation="false" /></p>

    <asp:SqlDataSource ID="sqlGetCase" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT c.*, g.CaseGroupName FROM Cases c LEFT JOIN CaseGroups g ON g.CaseGroupID = c.CaseGroupID WHERE c.CaseID = @id"
        UpdateCommand="UPDATE Cases SET CaseStatus = @UpdateCaseStatus,
            CaseDescription = IF(@UpdateCaseDescription IS NULL, CaseDescription, @UpdateCaseDescription),
            CaseSolution = IF(@UpdateCaseDescription IS NULL, CaseSolution, @UpdateCaseSolution),
            CasePriority = IF(@UpdateCaseDescription IS NULL, CasePriority, @UpdateCasePriority),
            CaseGroupID = IF(@UpdateCaseDescription IS NULL, CaseGroupID, NULLIF(@UpdateCaseGroupID, '')),
            CaseAssignedTo = IF(@UpdateCaseDescription IS NULL, CaseAssignedTo, @UpdateCaseAssignedTo),
            CaseCalcDate = IF(@UpdateCaseDescription IS NULL, CaseCalcDate, @UpdateCaseCalcDate) WHERE CaseID = @id">
        <SelectParameters><asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" /></SelectParameters>
        <UpdateParameters>
            <asp:SessionParameter Name="UpdateCaseStatus" SessionField="UpdateCaseStatus" Type="Int32" />
            <asp:SessionParameter Name="UpdateCaseDescription" SessionField="UpdateCaseDescription" ConvertEmptyStringToNull="false" />
            <asp:SessionParameter Name="UpdateCaseSolution" SessionField="UpdateCaseSolution" ConvertEmptyStringToNull="false" />
            <asp:SessionParameter Name="UpdateCasePriority" SessionField="UpdateCasePriority" Type="Int32" />
            <asp:SessionParameter Name="UpdateCaseGroupID" SessionField="UpdateCaseGroupID" ConvertEmptyStringToNull="false" />
            <asp:SessionParameter Name="UpdateCaseAssignedTo" SessionField="UpdateCaseAssignedTo" ConvertEmptyStringToNull="false" />
            <asp:SessionParameter Name="UpdateCaseCalcDate" SessionField="UpdateCaseCalcDate" Type="DateTime" />
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlIsCaseContact" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT IF(EXISTS (SELECT 1 FROM Cases WHERE CaseID = @id AND CaseAssignedTo = @UserLoginName)
            OR EXISTS (SELECT 1 FROM CaseContacts WHERE CaseID = @id AND UserLoginName = @UserLoginName AND CaseHandler), 'True', 'False') AS CaseHandler,
            IF(EXISTS (SELECT 1 FROM CaseContacts WHERE CaseID = @id AND UserLoginName = @UserLoginName AND CaseDecisionMaker), 'True', 'False') AS CaseDecisionMaker">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
            <asp:SessionParameter Name="UserLoginName" SessionField="UserLoginName" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlCaseHandlers" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT UserLoginName, UserFullName, UserHandler FROM Users ORDER BY UserFullName" />
    <asp:SqlDataSource ID="sqlCaseGroups" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT CaseGroupID, CaseGroupName FROM CaseGroups ORDER BY CaseGroupName" />
    <asp:SqlDataSource ID="sqlGetCaseEvents" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT EventTime, EventUser, EventText FROM CaseEvents WHERE CaseID = @CaseID ORDER BY EventTime"
        InsertCommand="INSERT INTO CaseEvents (CaseID, EventTime, EventUser, EventText) VALUES (@CaseID, @EventTime, @EventUser, @EventText)">
        <SelectParameters><asp:QueryStringParameter Name="CaseID" QueryStringField="id" Type="Int32" /></SelectParameters>
        <InsertParameters>
            <asp:QueryStringParameter Name="CaseID" QueryStringField="id" Type="Int32" />
            <asp:SessionParameter Name="EventTime" SessionField="UniversalTime" Type="DateTime" />
            <asp:SessionParameter Name="EventUser" SessionField="UserLoginName" />
            <asp:ControlParameter Name="EventText" ControlID="txtCaseEventText" PropertyName="Text" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlCaseDocuments" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT d.DocumentName, d.DocumentPath FROM Cases c JOIN DocLinks l ON l.LinkType = 'CSE' AND l.LinkId = c.CaseUniqueId
            JOIN Documents d ON d.DocumentId = l.DocumentId WHERE c.CaseID = @id ORDER BY d.DocumentName">
        <SelectParameters><asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" /></SelectParameters>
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
</form>
</body>
</html>
