<%@ Page Language="C#" CodeFile="UserInfo.aspx.cs" Inherits="frmUserInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Användare</title></head>
<body>
<form id="form1" runat="server">
    <asp:FormView ID="fvUserDetails" runat="server" DataSourceID="sqlUserDetails">
    <ItemTemplate>
        <table>
        <tr><td>Användarnamn</td><td><asp:TextBox ID="txtUserLoginName" runat="server" Text='<%# Eval("UserLoginName") %>' /></td></tr>
        <tr><td>Namn</td><td><asp:TextBox ID="txtUserFullName" runat="server" Text='<%# Eval("UserFullName") %>' /></td></tr>
        <tr><td>E-post</td><td><asp:TextBox ID="txtUserMail" runat="server" Text='<%# Eval("UserMail") %>' /></td></tr>
        <tr><td>Telefon</td><td><asp:TextBox ID="txtUserTelephone" runat="server" Text='<%# Eval("UserTelephone") %>' /></td></tr>
        <tr><td>Mobil</td><td><asp:TextBox ID="txtUserMobile" runat="server" Text='<%# Eval("UserMobile") %>' /></td></tr>
        <tr><td>Roller</td><td><asp:CheckBox ID="chkUserHandler" runat="server" Text="Handläggare" Checked='<%# Eval("UserHandler") %>' />
            <asp:CheckBox ID="chkUserDecisionMaker" runat="server" Text="Beslutsfattare" Checked='<%# Eval("UserDecisionMaker") %>' />
            <asp:CheckBox ID="chkUserAdministrator" runat="server" Text="Administratör" Checked='<%# Eval("UserAdministrator") %>' /></td></tr>
        </table>
    </ItemTemplate>
    </asp:FormView>
    <a href="<%: Request.QueryString["ref"] ?? "Start.aspx" %>">Tillbaka</a>
    <asp:SqlDataSource ID="sqlUserDetails" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT * FROM Users WHERE UserLoginName = @UserID">
        <SelectParameters><asp:QueryStringParameter Name="UserID" QueryStringField="UserID" /></SelectParameters>
    </asp:SqlDataSource>
</form>
</body>
</html>
