<%@ Control Language="C#" CodeFile="SearchResultGrid.ascx.cs" Inherits="ucSearchResultGrid" %>
<asp:SqlDataSource ID="sqlSearch" runat="server" ConnectionString="<%$ ConnectionStrings:HelpDesk %>" ProviderName="MySqlConnector"
    SelectCommand="SELECT CaseID, CaseName, CaseStatus, CaseReportedBy, CaseAssignedTo FROM Cases
        WHERE (CaseName LIKE CONCAT('%', @SearchString, '%') OR CaseDescription LIKE CONCAT('%', @SearchString, '%'))
        AND (@SearchOthers = 1 OR CaseReportedBy = @UserLoginName OR CaseAssignedTo = @UserLoginName) ORDER BY CaseID DESC">
    <SelectParameters>
        <asp:SessionParameter Name="SearchString" SessionField="SearchString" />
        <asp:SessionParameter Name="SearchOthers" SessionField="SearchOthers" Type="Int32" DefaultValue="0" />
        <asp:SessionParameter Name="UserLoginName" SessionField="UserLoginName" />
    </SelectParameters>
</asp:SqlDataSource>
<asp:GridView ID="gridSearch" runat="server" DataSourceID="sqlSearch" AutoGenerateColumns="false" EmptyDataText="Inga ärenden hittades">
    <Columns>
        <asp:TemplateField HeaderText="Ärende"><ItemTemplate>
            <a href='Case.aspx?ID=<%# Eval("CaseID") %>&amp;ref=<%# AsRefferer %>'><%# Eval("CaseID") %> <%# Eval("CaseName") %></a>
        </ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Status"><ItemTemplate>
            <%# Util.GetEnumTranslation(Session["DuoSTATIONLangID"].ToString(), Page, (CaseStatus)Convert.ToInt32(Eval("CaseStatus"))) %>
        </ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="CaseReportedBy" HeaderText="Anmält av" />
        <asp:BoundField DataField="CaseAssignedTo" HeaderText="Handläggare" />
    </Columns>
</asp:GridView>
