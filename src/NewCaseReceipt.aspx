<%@ Page Language="C#" CodeFile="NewCaseReceipt.aspx.cs" Inherits="frmNewCaseReceipt" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Kvitto</title></head>
<body>
<form id="form1" runat="server">
    <asp:HiddenField ID="hiddenCaseID" runat="server" />
    <h1><asp:Label ID="lblReceipt" runat="server" Text="Ditt ärende är registrerat" /></h1>
    <p><asp:Label ID="lblCaseNumber" runat="server" Text="Ärendenummer:" /> <asp:Label ID="lblCaseID" runat="server" /></p>
    <asp:Button ID="btnNewCase" runat="server" Text="Nytt ärende" OnClick="btnNewCase_Click" />
    <asp:Button ID="btnStart" runat="server" Text="Startsidan" OnClick="btnStart_Click" />
    <asp:Button ID="btnCase" runat="server" Text="Visa ärendet" OnClick="btnCase_Click" />
</form>
</body>
</html>
