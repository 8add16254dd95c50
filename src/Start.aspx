<%@ Page Language="C#" CodeFile="Start.aspx.cs" Inherits="frmStart" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Helpdesk</title></head>
<body>
<form id="form1" runat="server">
    <asp:SqlDataSource ID="sqlUser" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
        SelectCommand="SELECT UserFullName FROM Users WHERE UserLoginName = @userloginname" OnSelecting="sqlUser_Selecting">
        <SelectParameters><asp:Parameter Name="userloginname" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater ID="repUser" runat="server" DataSourceID="sqlUser">
        <ItemTemplate><h1>Välkommen <%# Eval("UserFullName") %></h1></ItemTemplate>
    </asp:Repeater>
    <p>
        <a href="Cases.aspx">Ärenden</a> | <a href="NewCase.aspx">Nytt ärende</a> | <a href="Search.aspx">Sök</a> |
        <a href="info.aspx">Information</a> | <a href="faq.aspx">Vanliga frågor</a> | <a href="kb.aspx">Kunskapsbank</a>
    </p>
    <uc:InfoList ID="StartInfo1" runat="server" InfoType="INFO" />
</form>
</body>
</html>
