/*
 * Checks the case list page: which cases each user sees under the default and chosen filters, and
 * that a filter choice is kept in the settings cookie across sessions. The filters post back on
 * change, so Browser.Post names each list both as the changed field and as the event target.
 */
using System.Collections.Generic;
using Xunit;

public class CasesTests
{
    [Fact]
    public void FiltersListWhatEachRoleMaySee()
    {
        // One case of each kind: one reported by the user, one where the user is only a contact,
        // one from another reporter, an unassigned one in group 2, and a resting one (status 6).
        int own = Db.NewCase("Filter egen", "anna", "hans");
        int contact = Db.NewCase("Filter kontakt", "bertil", "hugo");
        Db.Scalar("INSERT INTO CaseContacts VALUES (@p0, 'anna', FALSE, FALSE)", contact);
        Db.NewCase("Filter annans", "bertil", "hugo");
        Db.NewCase("Filter otilldelad", "bertil", null, 0, 2);
        Db.NewCase("Filter vilande", "anna", "hans", 6);

        var anna = new Browser("anna");
        anna.Get("Cases.aspx");
        Assert.Contains("Case.aspx?ID=" + own + "&amp;ref=Cases.aspx", anna.Html);
        Assert.Contains("Filter kontakt", anna.Text);
        Assert.DoesNotContain("Filter annans", anna.Text);
        Assert.DoesNotContain("Filter vilande", anna.Text);
        // The reporter is offered no option with value 5 and no group filter; the handler uses
        // both below.
        Assert.DoesNotContain("value=\"5\"", anna.Html);
        Assert.DoesNotContain("cmbFilterCaseGroup", anna.Html);
        anna.Post("cmbFilterCaseTypes", new Dictionary<string, string> { ["cmbFilterCaseTypes"] = "1" });
        Assert.DoesNotContain("Filter kontakt", anna.Text);
        // The value is a comma list of statuses; 6,7 are the resting ones, which hides the open
        // case.
        anna.Post("cmbFilterCaseStatus", new Dictionary<string, string> { ["cmbFilterCaseStatus"] = "6,7" });
        Assert.Contains("Filter vilande", anna.Text);
        Assert.DoesNotContain("Filter egen", anna.Text);

        var hans = new Browser("hans");
        hans.Get("Cases.aspx");
        hans.Post("cmbFilterCaseTypes", new Dictionary<string, string> { ["cmbFilterCaseTypes"] = "3" });
        Assert.Contains("Filter otilldelad", hans.Text);
        Assert.DoesNotContain("Filter egen", hans.Text);
        hans.Post("cmbFilterCaseTypes", new Dictionary<string, string> { ["cmbFilterCaseTypes"] = "5" });
        Assert.Contains("Filter annans", hans.Text);
        hans.Post("cmbFilterCaseGroup", new Dictionary<string, string> { ["cmbFilterCaseGroup"] = "2" });
        Assert.Contains("Filter otilldelad", hans.Text);
        Assert.DoesNotContain("Filter annans", hans.Text);
    }

    [Fact]
    public void FilterChoiceSurvivesIntoANewSession()
    {
        Db.NewCase("Cookie stängd", "bertil", null, 8);
        var bertil = new Browser("bertil");
        bertil.Get("Cases.aspx");
        Assert.DoesNotContain("Cookie stängd", bertil.Text);
        bertil.Post("cmbFilterCaseStatus", new Dictionary<string, string> { ["cmbFilterCaseStatus"] = "8,9,10,11,12" });

        // Expiring only the session cookie starts a new session, while the HelpDeskSettings
        // cookie, URL-encoded so that its commas survive, still carries the status choice.
        bertil.Cookies.GetCookies(new System.Uri(Browser.Url))["ASP.NET_SessionId"].Expired = true;
        var again = new Browser("bertil", cookies: bertil.Cookies);
        again.Get("Cases.aspx");
        Assert.Contains("Cookie stängd", again.Text);
        Assert.Matches("selected=\"selected\" value=\"8,9,10,11,12\"|value=\"8,9,10,11,12\" selected", again.Html);
    }
}
