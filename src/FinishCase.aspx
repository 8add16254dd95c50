<%@ Page Language="C#" CodeFile="FinishCase.aspx.cs" Inherits="frmFinishCase" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Avsluta ärende</title></head>
<body>
<form id="form1" runat="server">
    <asp:FormView ID="fvFinishCase" runat="server" DataSourceID="sqlFinishCase" DataKeyNames="CaseID" DefaultMode="Edit">
    <EditItemTemplate>
        <h1><%# Eval("CaseID") %> <%# Eval("CaseName") %></h1>
        <p>Lösning<br /><asp:TextBox ID="txtSolution" runat="server" TextMode="MultiLine" Rows="8" Columns="80" Text='<%# Bind("CaseSolution") %>' /></p>
        <asp:Button ID="btnFinish" runat="server" Text="Avsluta ärendet" CommandName="Update" />
        <p><asp:Label ID="lblStatus" runat="server" Text="Status: " /><%# Util.GetEnumTranslation(Session["DuoSTATIONLangID"].ToString(), Page, (CaseStatus)Convert.ToInt32(Eval("CaseStatus"))) %></p>
    </EditItemTemplate>
    </asp:FormView>
    <a href="<%: Request.QueryString["ref"] ?? "Start.aspx" %>">Tillbaka till ärendet</a>
    <asp:SqlDataSource ID="sqlFinishCase" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT CaseID, CaseName, CaseSolution, CaseStatus FROM Cases WHERE CaseID = @CaseID"
        UpdateCommand="UPDATE Cases SET CaseSolution = @CaseSolution, CaseStatus = 8 WHERE CaseID = @CaseID">
        <SelectParameters><asp:QueryStringParameter Name="CaseID" QueryStringField="CaseId" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
</form>
</body>
</html>
