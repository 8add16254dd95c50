/*
 * Shows a user's details as a display rather than a form. After binding, each text box is made
 * read-only, borderless and bold, and the three role checkboxes are disabled. Page_Load translates
 * the page and reads the signed-in user from session. A missing user leaves bEditMode false
 * instead of throwing.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class frmUserInfo : PageBase
{
    private dsUser user;
    private bool bEditMode;

    /// <summary>
    /// Makes a bound text box look like a label by setting it read-only, borderless and bold.
    /// </summary>
    private void SetTextLayout(TextBox txt)
    {
        txt.ReadOnly = true;
        txt.BorderWidth = Unit.Pixel(0);
        txt.Font.Bold = true;
    }

    private void SetCheckLayout(CheckBox chk)
    {
        chk.Enabled = false;
    }

    /// <summary>
    /// Runs after the form view has bound its data, so the layout applies to the controls it has
    /// just created.
    /// </summary>
    protected void Page_PreRenderComplete(object sender, EventArgs e)
    {
        SetTextLayout((TextBox)fvUserDetails.FindControl("txtUserLoginName"));
        SetTextLayout((TextBox)fvUserDetails.FindControl("txtUserFullName"));
        SetTextLayout((TextBox)fvUserDetails.FindControl("txtUserMail"));
        SetTextLayout((TextBox)fvUserDetails.FindControl("txtUserTelephone"));
        SetTextLayout((TextBox)fvUserDetails.FindControl("txtUserMobile"));

        // Row labels - checkbox (not to be changed)
        SetCheckLayout((CheckBox)fvUserDetails.FindControl("chkUserHandler"));
        SetCheckLayout((CheckBox)fvUserDetails.FindControl("chkUserDecisionMaker"));
        SetCheckLayout((CheckBox)fvUserDetails.FindControl("chkUserAdministrator"));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        dsLanguage.Translate(this, Session["DuoSTATIONLangID"].ToString());

        user = Session["UserInfo"] as dsUser;
        bEditMode = ((user != null) && (user.UserHandler || user.UserAdministrator));
    }
}
