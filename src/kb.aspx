<%@ Page Language="C#" CodeFile="KB.aspx.cs" Inherits="frmKB" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Kunskapsbank</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblTitle" runat="server" Text="Kunskapsbank" /></h1>
    <uc:InfoList ID="KBList1" runat="server" InfoType="KB" />
    <uc:InfoItem ID="InfoItem1" runat="server" />
    <a href="kb.aspx">Kunskapsbank</a> | <a href="Start.aspx">Startsidan</a>
</form>
</body>
</html>
