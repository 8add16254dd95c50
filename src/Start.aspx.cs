/*
 * For an authenticated user's first request, sets StartInfo1 to show three rows. The user query's
 * @userloginname is filled from the signed-in identity's name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class frmStart : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Page.User.Identity.IsAuthenticated)
        {
            this.StartInfo1.RowCount = 3;
        }
    }

    protected void sqlUser_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {
        e.Command.Parameters["@userloginname"].Value = Page.User.Identity.Name;
    }
}
