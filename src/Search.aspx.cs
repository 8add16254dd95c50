/*
 * Search form that stores the search text and an option to include other users' items in Session,
 * as SearchString and SearchOthers. Only administrators see the option. On first load, a non-empty
 * SearchStr query value fills the box and runs the search handler directly.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class frmSearch : PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        String LangCode = Session["DuoSTATIONLangID"].ToString();
        dsLanguage.Translate(this, LangCode);

        dsUser CurrentUser = Session["UserInfo"] as dsUser;

        this.chkSearchOthers.Visible = ((CurrentUser != null) && (CurrentUser.UserAdministrator));

        this.SearchResultGrid1.AsRefferer = "Search.aspx";

        if (!Page.IsPostBack)
        {
            if (Request.QueryString["SearchStr"] != null && Request.QueryString["SearchStr"] != "")
            {
                // The query text is stored first, so btnSearch_Click sees no change and keeps it.
                this.Session["SearchString"] = Request.QueryString["SearchStr"];
                this.txtSearch.Text = this.Session["SearchString"].ToString();

                this.btnSearch_Click(this.btnSearch, EventArgs.Empty);

            }
            else
            {
                // Setting an empty string guarantees btnSearch_Click can call ToString on this
                // entry.
                this.Session["SearchString"] = "";
            }
        }

        txtSearch.Focus();
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        if (this.txtSearch.Text != this.Session["SearchString"].ToString())
        {
            this.Session["SearchString"] = this.txtSearch.Text;
        }

        // A hidden checkbox counts as unticked, so non-administrators always get 0.
        if ((this.chkSearchOthers.Visible) && (this.chkSearchOthers.Checked))
        {
            this.Session["SearchOthers"] = 1;
        }
        else
        {
            this.Session["SearchOthers"] = 0;
        }
    }
}
