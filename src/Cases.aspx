<%@ Page Language="C#" CodeFile="Cases.aspx.cs" Inherits="frmCases" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Ärenden</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblCases" runat="server" Text="Ärenden" /></h1>
    <p>
        <asp:DropDownList ID="cmbFilterCaseTypes" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbFilterCaseTypes_SelectedIndexChanged" />
        <asp:DropDownList ID="cmbFilterCaseStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbFilterCaseStatus_SelectedIndexChanged" />
        <asp:Label ID="lblFilterCaseGroup" runat="server" Text="Grupp:" />
        <asp:DropDownList ID="cmbFilterCaseGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbFilterCaseGroup_SelectedIndexChanged"
            DataSourceID="sqlCaseGroups" DataTextField="CaseGroupName" DataValueField="CaseGroupID" AppendDataBoundItems="true">
            <asp:ListItem Value="" />
        </asp:DropDownList>
    </p>
    <asp:SqlDataSource ID="sqlCaseGroups" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT CaseGroupID, CaseGroupName FROM CaseGroups ORDER BY CaseGroupName" />
    <asp:SqlDataSource ID="sqlCases" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" OnSelecting="sqlCases_Selecting"
        SelectCommand="SELECT c.CaseID, c.CaseName, c.CaseStatus, c.CasePriority, c.CaseGroupID, g.CaseGroupName, c.CaseReportedBy, c.CaseAssignedTo,
            EXISTS (SELECT 1 FROM CaseContacts cc WHERE cc.CaseID = c.CaseID AND cc.UserLoginName = @UserLoginName) AS CONTACT_EXISTS
            FROM Cases c LEFT JOIN CaseGroups g ON g.CaseGroupID = c.CaseGroupID">
        <SelectParameters><asp:SessionParameter Name="UserLoginName" SessionField="UserLoginName" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="gridCases" runat="server" DataSourceID="sqlCases" AutoGenerateColumns="false" AllowSorting="true"
        OnRowDataBound="gridCases_RowDataBound" OnRowCreated="gridCases_RowCreated" EmptyDataText="Inga ärenden">
        <Columns>
            <asp:BoundField DataField="CaseID" HeaderText="Nr" SortExpression="CaseID" />
            <asp:BoundField DataField="CaseName" HeaderText="Ärende" SortExpression="CaseName" />
            <asp:TemplateField HeaderText="Status" SortExpression="CaseStatus">
                <ItemTemplate><%# Util.GetEnumTranslation(Session["DuoSTATIONLangID"].ToString(), Page, (CaseStatus)Convert.ToInt32(Eval("CaseStatus"))) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CaseGroupName" HeaderText="Grupp" SortExpression="CaseGroupName" />
            <asp:BoundField DataField="CaseReportedBy" HeaderText="Anmält av" SortExpression="CaseReportedBy" />
            <asp:BoundField DataField="CaseAssignedTo" HeaderText="Handläggare" SortExpression="CaseAssignedTo" />
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btnNewCase" runat="server" Text="Nytt ärende" OnClick="NewCase" />
        <asp:Button ID="btnBack" runat="server" Text="Tillbaka" OnClick="btnBack_Click" />
    </p>
</form>
</body>
</html>
