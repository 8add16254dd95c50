/*
 * Checks the start page content, the refusal of anonymous or wrongly authenticated requests, and
 * text overrides read from the Translations table, all through Browser.
 */
using System.Net;
using Xunit;

public class StartTests
{
    [Fact]
    public void RootShowsStartPageWithNameNewestInfoAndLinks()
    {
        var browser = new Browser("hans");
        browser.Get("");
        Assert.Contains("Hans Handläggare", browser.Text);
        Assert.Contains("Ny skrivare", browser.Text);
        Assert.Contains("Nytt telefonnummer", browser.Text);
        // The welcome item must be missing while two other info items show, so the start page
        // lists only some of them.
        Assert.DoesNotContain("Välkommen till helpdesk", browser.Text);
        foreach (string link in new[] { "Cases.aspx", "NewCase.aspx", "Search.aspx", "info.aspx", "faq.aspx", "kb.aspx" })
        {
            Assert.Contains("href=\"" + link + "\"", browser.Html);
        }
    }

    [Fact]
    public void SignInIsRequiredAndAWrongPasswordRefused()
    {
        var browser = new Browser(null);
        browser.Get("");
        // Both missing credentials and a wrong password must get a 401 status rather than a page.
        Assert.Equal(HttpStatusCode.Unauthorized, browser.Status);
        browser = new Browser("anna", "fel");
        browser.Get("Start.aspx");
        Assert.Equal(HttpStatusCode.Unauthorized, browser.Status);
    }

    [Fact]
    public void StoredTranslationReplacesDefaultText()
    {
        // Each row gives page, control id, language code and text, and the stored text replaces
        // the control's built-in text.
        Db.Scalar("INSERT INTO Translations VALUES ('Cases.aspx', 'lblCases', 'SV', 'Alla mina ärenden'), ('Cases.aspx', 'cmbFilterCaseTypes1', 'SV', 'inrapporterade')");
        var browser = new Browser("anna");
        browser.Get("Cases.aspx");
        Assert.Contains("Alla mina ärenden", browser.Text);
        Assert.Contains(">inrapporterade</option>", browser.Html);
        // The second filter option has no stored row and keeps its default text; HtmlDecode is
        // needed because ä may be sent as an entity.
        Assert.Contains(">mina ärenden</option>", WebUtility.HtmlDecode(browser.Html));
    }
}
