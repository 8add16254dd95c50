<%@ Control Language="C#" %>
<asp:SqlDataSource ID="sqlInfoItem" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector" SelectCommand="SELECT title, text, date FROM Info WHERE InfoID = @infoid">
    <SelectParameters><asp:QueryStringParameter Name="infoid" QueryStringField="infoid" Type="Int32" /></SelectParameters>
</asp:SqlDataSource>
<asp:Repeater ID="repInfoItem" runat="server" DataSourceID="sqlInfoItem">
    <ItemTemplate><h2><%# Eval("title") %></h2><p><%# Eval("date", "{0:yyyy-MM-dd}") %></p><div><%# Eval("text") %></div></ItemTemplate>
</asp:Repeater>
