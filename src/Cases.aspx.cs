/*
 * Lists cases in a grid filtered by three dropdowns: which cases relative to the logged-in user, a
 * status group, and a case group that only handlers and administrators can see. Page_Init rebuilds
 * the type and status lists on every request. On the first request it copies saved cookie settings
 * into Session, and then applies the Session values to the dropdowns. sqlCases_Selecting turns the
 * three selections into the data source's FilterExpression. Each dropdown's change handler writes
 * its value to the cookie and to Session, then selects again, so the choice survives both
 * postbacks and later visits.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class frmCases : PageBase
{
    /// <summary>
    /// Read from Session["UserInfo"] in Page_Init. It is null when the session holds no dsUser,
    /// which the group-visibility checks allow for.
    /// </summary>
    private dsUser CurrentUser;

    protected void Page_Init(object sender, EventArgs e)
    {
        // Session["DuoSTATIONLangID"] must already be set; calling ToString on a missing entry
        // throws.
        String LangCode = Session["DuoSTATIONLangID"].ToString();

        this.CurrentUser = (Session["UserInfo"] as dsUser);

        // The lists are filled here on every request, so their items exist before the selections
        // below are set.
        LoadFilterCaseTypes();
        LoadFilterCaseStatus();

        // Settings is null when there is no settings cookie, so each key is checked separately.
        System.Collections.Specialized.NameValueCollection Settings = Util.LoadSettingsFromCookie(this.Page);

        // Cookie values only seed Session on the first request. After that, Session is the source,
        // kept current by the SelectedIndexChanged handlers.
        if (!Page.IsPostBack) {
            if (Settings != null && Settings["CasesFilterCaseStatus"] != null)
            {
                this.Session["CasesFilterCaseStatus"] = Settings["CasesFilterCaseStatus"];
            }
            if (Settings != null && Settings["CasesFilterCaseTypes"] != null)
            {
                this.Session["CasesFilterCaseTypes"] = Settings["CasesFilterCaseTypes"];
            }
            if (Settings != null && Settings["CasesFilterCaseGroup"] != null)
            {
                this.Session["CasesFilterCaseGroup"] = Settings["CasesFilterCaseGroup"];
            }
        }

        if (this.Session["CasesFilterCaseStatus"] != null)
        {
            // The saved value is the item's value string, such as "6,7", not its index.
            cmbFilterCaseStatus.SelectedValue = this.Session["CasesFilterCaseStatus"].ToString();
        }
        else
        {
            // With nothing saved, index 1 selects the item whose value is "0,1,2,3,4,5".
            cmbFilterCaseStatus.SelectedIndex = 1;
        }

        if (this.Session["CasesFilterCaseTypes"] != null)
        {
            cmbFilterCaseTypes.SelectedValue = this.Session["CasesFilterCaseTypes"].ToString();
        }
        else
        {
            // Index 0 is value "0", which every user has, because items 2 to 5 exist only for
            // handlers and administrators.
            cmbFilterCaseTypes.SelectedIndex = 0;
        }

        if (this.CurrentUser != null && (this.CurrentUser.UserHandler || this.CurrentUser.UserAdministrator))
        {
            this.lblFilterCaseGroup.Visible = true;
            this.cmbFilterCaseGroup.Visible = true;
     
            // Relabels the first item defined in the markup, so that item must exist.
            cmbFilterCaseGroup.Items[0].Text = dsLanguage.GetText(this, cmbFilterCaseGroup.ID, LangCode, "< alla grupper >");

            if (this.Session["CasesFilterCaseGroup"] != null)
            {
                cmbFilterCaseGroup.SelectedValue = this.Session["CasesFilterCaseGroup"].ToString();
            }
            else
            {
                cmbFilterCaseGroup.SelectedIndex = 0;
            }
        }
        else
        { 
            this.lblFilterCaseGroup.Visible = false;
            this.cmbFilterCaseGroup.Visible = false;            
        }

        if (!Page.IsPostBack)
        {
            // On first load only, sorts by CaseID with the newest case first; later requests keep
            // the grid's own sort state.
            gridCases.Sort("CaseID", SortDirection.Descending);
        }
    }

    protected void Page_PreInitComplete(object sender, EventArgs e)
    {
        if (CurrentUser != null)
        {
            // Repeats Page_Init's visibility rule for the group dropdown; a null user leaves
            // visibility unchanged.
            this.cmbFilterCaseGroup.Visible = (this.CurrentUser.UserHandler || this.CurrentUser.UserAdministrator);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        String LangCode = Session["DuoSTATIONLangID"].ToString();
        dsLanguage.Translate(this, LangCode);
    }

    protected void NewCase(object sender, EventArgs e)
    {
        // The ref parameter tells the new-case page where to return.
        Response.Redirect("NewCase.aspx?ref=Cases.aspx");
    }

    protected void gridCases_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Clicking anywhere on a row opens Case.aspx for that row's CaseId, with ref so it can
            // return here.
            e.Row.Attributes.Add("onClick", "javacript:window.location='Case.aspx?ID="+((DataRowView)e.Row.DataItem)["CaseId"]+"&ref=Cases.aspx';");

            // Overwritten for each bound row, so after binding it holds the CaseId of the last
            // row.
            this.Session["CaseRowId"] = ((DataRowView)e.Row.DataItem)["CaseId"];

            ((DataRowView)e.Row.DataItem)["CasePriority"] = 1;
        }
    }

    /// <summary>
    /// Each item's text comes from dsLanguage under the control ID plus its value, for example
    /// "cmbFilterCaseTypes3", with the given text as fallback. The values "0" to "5" are the codes
    /// sqlCases_Selecting compares against.
    /// </summary>
    protected void LoadFilterCaseTypes()
    {
        this.cmbFilterCaseTypes.Items.Clear();

        String LangCode = Session["DuoSTATIONLangID"].ToString();
        String TempText, Section;
        Section = cmbFilterCaseTypes.ID;
   
        ListItem li;

        TempText = dsLanguage.GetText(this, Section + "0", LangCode, "mina ärenden");
        li = new ListItem(TempText, "0");
        this.cmbFilterCaseTypes.Items.Add(li);

        TempText = dsLanguage.GetText(this, Section + "1", LangCode, "ärenden jag rapporterat in");
        li = new ListItem(TempText, "1");
        this.cmbFilterCaseTypes.Items.Add(li);

        // Users who are neither handler nor administrator get only values "0" and "1".
        if (CurrentUser.UserHandler || CurrentUser.UserAdministrator)  
        {
            TempText = dsLanguage.GetText(this, Section + "2", LangCode, "ärenden där jag är handläggare");
            li = new ListItem(TempText, "2");
            this.cmbFilterCaseTypes.Items.Add(li);

            TempText = dsLanguage.GetText(this, Section + "3", LangCode, "ärenden som ej tilldelats handläggare");
            li = new ListItem(TempText, "3");
            this.cmbFilterCaseTypes.Items.Add(li);

            TempText = dsLanguage.GetText(this, Section + "4", LangCode, "ärenden där jag är handläggare / ej tilldelats");
            li = new ListItem(TempText, "4");
            this.cmbFilterCaseTypes.Items.Add(li);

            TempText = dsLanguage.GetText(this, Section + "5", LangCode, "alla ärenden");
            li = new ListItem(TempText, "5");
            this.cmbFilterCaseTypes.Items.Add(li);
        }
    }

    /// <summary>
    /// Each item's value is a comma list of CaseStatus codes that sqlCases_Selecting pastes into an
    /// IN clause. Together the three narrower groups split 0 to 12 into 0 to 5, 6 to 7 and 8 to 12.
    /// </summary>
    protected void LoadFilterCaseStatus()
    {
        String LangCode = Session["DuoSTATIONLangID"].ToString();
        String TempText, Section;
        Section = cmbFilterCaseStatus.ID;

        this.cmbFilterCaseStatus.Items.Clear();

        ListItem li;

        TempText = dsLanguage.GetText(this, Section + "0", LangCode, "alla ärenden");
        li = new ListItem(TempText, "0,1,2,3,4,5,6,7,8,9,10,11,12");
        this.cmbFilterCaseStatus.Items.Add(li);

        TempText = dsLanguage.GetText(this, Section + "1", LangCode, "öppna ärenden");
        li = new ListItem(TempText, "0,1,2,3,4,5");
        this.cmbFilterCaseStatus.Items.Add(li);

        TempText = dsLanguage.GetText(this, Section + "2", LangCode, "vilande ärenden");
        li = new ListItem(TempText, "6,7");
        this.cmbFilterCaseStatus.Items.Add(li);

        TempText = dsLanguage.GetText(this, Section + "3", LangCode, "stängda ärenden");
        li = new ListItem(TempText, "8,9,10,11,12");
        this.cmbFilterCaseStatus.Items.Add(li);
    }

    /// <summary>
    /// The data source applies this expression to the rows its query returns. For example, type
    /// "2", login O'Neil, group 4 and status "6,7" give "((CaseAssignedTo='O''Neil')) AND
    /// (CaseGroupID = 4) AND (CaseStatus in(6,7))".
    /// </summary>
    protected void sqlCases_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {
        string FilterExpr = "";
        // Doubling single quotes keeps the login name inside its quoted literal; a missing session
        // value becomes an empty string.
        string LoginName = Convert.ToString(this.Session["UserLoginName"]).Replace("'", "''");

        if (cmbFilterCaseTypes.SelectedValue == "0") 
        {
            // CONTACT_EXISTS is a column of the query's result. A row matches if that flag is 1,
            // or the user reported the case, or the user is assigned to it.
            FilterExpr = "((CONTACT_EXISTS=1) OR (CaseReportedBy='" + LoginName + "') OR (CaseAssignedTo='" + LoginName + "'))";
        }
        else if (cmbFilterCaseTypes.SelectedValue == "1")
        {
            FilterExpr = "((CaseReportedBy='" + LoginName + "'))";
        }
        else if (cmbFilterCaseTypes.SelectedValue == "2")
        {
            FilterExpr = "((CaseAssignedTo='" + LoginName + "'))";
        }
        else if (cmbFilterCaseTypes.SelectedValue == "3")
        {
            // Unassigned covers both an empty string and NULL.
            FilterExpr = "((CaseAssignedTo='') OR (CaseAssignedTo IS NULL))";
        }
        else if (cmbFilterCaseTypes.SelectedValue == "4")
        {
            FilterExpr = "((CaseAssignedTo='" + LoginName + "') OR (CaseAssignedTo='') OR (CaseAssignedTo IS NULL))";
        }
        else if (cmbFilterCaseTypes.SelectedValue == "5")
        {
            // Adds no user condition, so only the group and status conditions apply.
            FilterExpr = "";
        }

        // An empty group value adds no group condition.
        if (cmbFilterCaseGroup.SelectedValue != "")
        {
            if (FilterExpr != "")
            {
                FilterExpr = FilterExpr + " AND ";
            }

            FilterExpr = FilterExpr + "(CaseGroupID = " + cmbFilterCaseGroup.SelectedValue + ")";
        }


        // The status condition is always appended, so the final expression is never empty; AND is
        // added only when something precedes it.
        if (FilterExpr != "")
        {
            FilterExpr = FilterExpr + " AND ";
        }

        this.sqlCases.FilterExpression = FilterExpr + "(CaseStatus in(" + cmbFilterCaseStatus.SelectedValue + "))";
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        this.BackToRefferer();
    }

    protected void gridCases_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // RowState is compared for equality, so a row whose state combines Normal or Alternate
        // with another flag gets neither class.
        if (e.Row.RowType == DataControlRowType.DataRow && e.Row.RowState == DataControlRowState.Normal)
        {
            e.Row.CssClass = "normal";
        }
        if (e.Row.RowType == DataControlRowType.DataRow && e.Row.RowState == DataControlRowState.Alternate)
        {
            e.Row.CssClass = "alternate";
        }
    }

    protected void cmbFilterCaseStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The cookie keeps the choice for later visits, read back by Page_Init; Session keeps it
        // for this visit.
        Util.SaveSettingToCookie(this.Page, "CasesFilterCaseStatus", this.cmbFilterCaseStatus.SelectedValue);
        this.Session["CasesFilterCaseStatus"] = this.cmbFilterCaseStatus.SelectedValue;

        // Selecting again raises sqlCases_Selecting, which reads the new dropdown value.
        this.sqlCases.Select(DataSourceSelectArguments.Empty);
    }

    protected void cmbFilterCaseTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
        Util.SaveSettingToCookie(this.Page, "CasesFilterCaseTypes", this.cmbFilterCaseTypes.SelectedValue);
        this.Session["CasesFilterCaseTypes"] = this.cmbFilterCaseTypes.SelectedValue;

        this.sqlCases.Select(DataSourceSelectArguments.Empty);
    }

    protected void cmbFilterCaseGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        Util.SaveSettingToCookie(this.Page, "CasesFilterCaseGroup", this.cmbFilterCaseGroup.SelectedValue);
        this.Session["CasesFilterCaseGroup"] = this.cmbFilterCaseGroup.SelectedValue;

        this.sqlCases.Select(DataSourceSelectArguments.Empty);
    }
}
