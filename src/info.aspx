<%@ Page Language="C#" CodeFile="Info.aspx.cs" Inherits="frmInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Information</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblTitle" runat="server" Text="Information" /></h1>
    <uc:InfoList ID="InfoList1" runat="server" InfoType="INFO" />
    <uc:InfoItem ID="InfoItem1" runat="server" />
    <a href="info.aspx">Information</a> | <a href="Start.aspx">Startsidan</a>
</form>
</body>
</html>
