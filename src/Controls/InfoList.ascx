<%@ Control Language="C#" CodeFile="InfoList.ascx.cs" Inherits="ucInfoList" %>
<asp:SqlDataSource ID="sqlInfo" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
    SelectCommand="SELECT InfoID, title, date FROM Info WHERE InfoType = @InfoType ORDER BY date DESC, InfoID DESC LIMIT @RowCount" OnSelecting="sqlInfo_Selecting">
    <SelectParameters><asp:Parameter Name="InfoType" /><asp:Parameter Name="RowCount" /></SelectParameters>
</asp:SqlDataSource>
<asp:Repeater ID="repInfo" runat="server" DataSourceID="sqlInfo">
    <HeaderTemplate><ul class="infolist"></HeaderTemplate>
    <ItemTemplate><li><%# Eval("date", "{0:yyyy-MM-dd}") %> <a href='<%# AsRefferer %>?infoid=<%# Eval("InfoID") %>'><%# Eval("title") %></a></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
