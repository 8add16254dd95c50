using System;
using System.Web.UI;

/// <summary>
/// Base of the site's pages.
/// </summary>
public class PageBase : Page
{
    /// <summary>
    /// Goes back to the page named by the ref query value, or to the start page when none is given.
    /// </summary>
    public void BackToRefferer()
    {
        String Refferer = Request.QueryString["ref"];
        Response.Redirect(String.IsNullOrEmpty(Refferer) ? "Start.aspx" : Refferer);
    }
}
