<%@ Page Language="C#" CodeFile="Search.aspx.cs" Inherits="frmSearch" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Sök</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblSearch" runat="server" Text="Sök ärenden" /></h1>
    <p><asp:TextBox ID="txtSearch" runat="server" Columns="40" />
        <asp:Button ID="btnSearch" runat="server" Text="Sök" OnClick="btnSearch_Click" />
        <asp:CheckBox ID="chkSearchOthers" runat="server" Text="Sök även andras ärenden" /></p>
    <uc:SearchResultGrid ID="SearchResultGrid1" runat="server" />
    <a href="Start.aspx">Startsidan</a>
</form>
</body>
</html>
