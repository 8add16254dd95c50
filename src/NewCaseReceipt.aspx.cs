/*
 * Confirms a newly created case. The Id query value is kept in a hidden field and shown
 * HTML-encoded in a label. Three buttons redirect to a new case, to the start page, or back to
 * this case using the id in the hidden field.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class frmNewCaseReceipt : PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        dsLanguage.Translate(this, Session["DuoSTATIONLangID"].ToString());

        // btnCase_Click builds its case link from this hidden field.
        hiddenCaseID.Value = Request.QueryString["Id"];
        lblCaseID.Text = Server.HtmlEncode(hiddenCaseID.Value);
    }
    
    protected void btnNewCase_Click(object sender, EventArgs e)
    {
        Response.Redirect("NewCase.aspx");
    }

    protected void btnStart_Click(object sender, EventArgs e)
    {
        Response.Redirect("Start.aspx");
    }

    protected void btnCase_Click(object sender, EventArgs e)
    {
        Response.Redirect("Case.aspx?Id=" + hiddenCaseID.Value);
    }
}
