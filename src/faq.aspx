<%@ Page Language="C#" CodeFile="FAQ.aspx.cs" Inherits="frmFAQ" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Vanliga frågor</title></head>
<body>
<form id="form1" runat="server">
    <h1><asp:Label ID="lblTitle" runat="server" Text="Vanliga frågor" /></h1>
    <uc:InfoList ID="FAQList1" runat="server" InfoType="FAQ" />
    <uc:InfoItem ID="InfoItem1" runat="server" />
    <a href="faq.aspx">Vanliga frågor</a> | <a href="Start.aspx">Startsidan</a>
</form>
</body>
</html>
