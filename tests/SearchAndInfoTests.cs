/*
 * Drives the search page and the info, FAQ and knowledge-base pages through a Browser signed in as
 * a named user, with cases seeded by Db.NewCase. The search tests check that anna finds only her
 * own cases, while adam finds others' cases only when chkSearchOthers is posted with the query.
 */
using System.Collections.Generic;
using Xunit;

public class SearchAndInfoTests
{
    [Fact]
    public void PlainUserFindsOwnCasesOnlyAdministratorAlsoOthers()
    {
        int own = Db.NewCase("Sökord brandvägg anna", "anna");
        Db.NewCase("Sökord brandvägg bertil", "bertil");
        var anna = new Browser("anna");
        anna.Get("Search.aspx");
        // The checkbox for searching others' cases must not be rendered for anna at all.
        Assert.DoesNotContain("chkSearchOthers", anna.Html);
        anna.Post("btnSearch", new Dictionary<string, string> { ["txtSearch"] = "brandvägg" });
        // The hit links back to the search page through ref; the ampersand appears as &amp;
        // because the attribute is HTML-encoded.
        Assert.Contains("Case.aspx?ID=" + own + "&amp;ref=Search.aspx", anna.Html);
        Assert.DoesNotContain("brandvägg bertil", anna.Text);

        var adam = new Browser("adam");
        adam.Get("Search.aspx");
        adam.Post("btnSearch", new Dictionary<string, string> { ["txtSearch"] = "brandvägg" });
        // Without the checkbox, adam's search covers only his own cases, and none of them match
        // here.
        Assert.Contains("Inga ärenden hittades", adam.Text);
        adam.Post("btnSearch", new Dictionary<string, string> { ["txtSearch"] = "brandvägg", ["chkSearchOthers"] = "on" });
        Assert.Contains("brandvägg anna", adam.Text);
        Assert.Contains("brandvägg bertil", adam.Text);
    }

    [Fact]
    public void SearchStrLinkSearchesAtOnce()
    {
        Db.NewCase("Länkad sökning", "bertil");
        var bertil = new Browser("bertil");
        // A SearchStr query parameter runs the search on a plain GET; the fragment "nkad s" shows
        // that it matches in the middle of a title.
        bertil.Get("Search.aspx?SearchStr=nkad s");
        Assert.Contains("Länkad sökning", bertil.Text);
        Assert.Contains("value=\"nkad s\"", bertil.Html);
    }

    [Fact]
    public void InfoPagesListTheirOwnKindAndOpenAnItem()
    {
        var dora = new Browser("dora");
        foreach (var (page, mine, other) in new[] { ("info.aspx", "Välkommen till helpdesk", "Hur byter jag lösenord?"),
            ("faq.aspx", "Hur byter jag lösenord?", "Skrivaren skriver inte ut"), ("kb.aspx", "Skrivaren skriver inte ut", "Ny skrivare") })
        {
            dora.Get(page);
            Assert.Contains(mine, dora.Text);
            Assert.DoesNotContain(other, dora.Text);
            // Takes the href whose link text is exactly the item title, e.g. faq.aspx?infoid=7;
            // Escape keeps the question mark in the FAQ title from acting as a regex operator.
            string link = System.Text.RegularExpressions.Regex.Match(dora.Html, "href='(" + page + "\\?infoid=\\d+)'>" + System.Text.RegularExpressions.Regex.Escape(mine)).Groups[1].Value;
            dora.Get(link);
            Assert.Contains("<h2>" + mine + "</h2>", dora.Html);
            // The item view must show just that single item, not the list.
            Assert.DoesNotContain("<li>", dora.Html);
        }
    }
}
