/*
 * Exercises the case page through Browser: each test seeds its own cases with Db.NewCase and
 * Db.Scalar, signs in as different users, and checks both the rendered HTML and the rows stored
 * afterwards. Since Browser posts every field the page rendered, a Post only names the fields a
 * test changes, and tests run one at a time against the shared database.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

public class CaseTests
{
    /// <summary>
    /// Builds a change set from alternating names and values, e.g. ("a","1","b","2") gives a→1 and
    /// b→2; an odd count throws on the missing value, and a repeated name keeps its last value.
    /// </summary>
    private static Dictionary<string, string> Fields(params string[] pairs)
    {
        var fields = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            fields[pairs[i]] = pairs[i + 1];
        }
        return fields;
    }

    [Fact]
    public void ViewShowsTheCaseReadOnlyToOthers()
    {
        // Status 6 and group 2 make a resting case; priority 3 is High, and the calculated date,
        // solution and one event are set directly so that every field of the view is filled.
        int id = Db.NewCase("Visa mig", "anna", "hugo", 6, 2);
        Db.Scalar("UPDATE Cases SET CasePriority = 3, CaseCalcDate = '2027-03-01', CaseSolution = 'Starta om' WHERE CaseID = @p0", id);
        Db.Scalar("INSERT INTO CaseEvents VALUES (@p0, NOW(), 'hugo', 'Ringde anna')", id);
        var anna = new Browser("anna");
        anna.Get("Case.aspx?Id=" + id);
        // The HTML is decoded first so that entity-encoded letters in the translated names match.
        foreach (string text in new[] { id + " Visa mig", "Vilande", "Hög", "Fastighet", "hugo", "2027-03-01", "Starta om", "Ringde anna" })
        {
            Assert.Contains(text, System.Net.WebUtility.HtmlDecode(anna.Html));
        }
        Assert.Contains("ImgWaiting.gif", anna.Html);
        Assert.DoesNotContain("cmbCaseStatus", anna.Html);
        Assert.DoesNotContain("btnSave", anna.Html);
        Assert.Contains("readonly", anna.Html);
    }

    [Fact]
    public void HandlerSavesWithDateRulesOthersCannot()
    {
        int id = Db.NewCase("Spara mig", "anna", "hans");
        var hugo = new Browser("hugo");
        hugo.Get("Case.aspx?Id=" + id);
        // A user who is neither reporter nor assignee sees the save button disabled.
        Assert.Matches("name=\"btnSave\"[^>]*disabled", hugo.Html);

        var hans = new Browser("hans");
        hans.Get("Case.aspx?Id=" + id);
        // The reporter is listed among the handlers but disabled, in the markup MonoDropDownList
        // writes for a disabled item.
        Assert.Contains("<option disabled=\"disabled\" value=\"anna\">", hans.Html);
        // An unparsable date must show the validation text and leave the stored description
        // unchanged.
        hans.Post("btnSave", Fields("txtCaseCalcDateEdit", "inte ett datum", "txtDescription", "Ändrad"));
        Assert.Contains("Ogiltigt datum", hans.Text);
        Assert.Equal("Spara mig", Db.Scalar("SELECT CaseDescription FROM Cases WHERE CaseID = @p0", id));

        hans.Post("btnSave", Fields("txtCaseCalcDateEdit", "2027-01-15", "txtDescription", "Ändrad", "txtSolution", "Löst",
            "cmbCaseStatus", "1", "cmbCasePriority", "3", "cmbCaseGroupID", "2", "cmbCaseHandlers", "hugo"));
        // Every edited field is read back as one joined string; DATE() drops the time so that the
        // date compares as text.
        Assert.Equal("Ändrad|Löst|1|3|2|hugo|2027-01-15", Db.Scalar("SELECT CONCAT_WS('|', CaseDescription, CaseSolution, CaseStatus, CasePriority, CaseGroupID, CaseAssignedTo, DATE(CaseCalcDate)) FROM Cases WHERE CaseID = @p0", id));
        Assert.Contains("value=\"2027-01-15\"", hans.Html);

        var adam = new Browser("adam");
        adam.Get("Case.aspx?Id=" + id);
        // Posting an empty date as a third user clears CaseCalcDate, while the description saved
        // above stays.
        adam.Post("btnSave", Fields("txtCaseCalcDateEdit", ""));
        Assert.Equal("Ändrad", Db.Scalar("SELECT CaseDescription FROM Cases WHERE CaseID = @p0 AND CaseCalcDate IS NULL", id));
    }

    [Fact]
    public void EventAndUploadAreAddedToTheCase()
    {
        int id = Db.NewCase("Händelser", "anna");
        var anna = new Browser("anna");
        anna.Get("Case.aspx?Id=" + id);
        anna.Post("btnAddCaseEvent", Fields("txtCaseEventText", "Fungerar fortfarande inte"));
        Assert.Contains("Fungerar fortfarande inte", anna.Text);
        Assert.Equal("anna", Db.Scalar("SELECT EventUser FROM CaseEvents WHERE CaseID = @p0 AND EventText = 'Fungerar fortfarande inte'", id));

        anna.Post("btnUploadFile", null, ("FileUpload1", "bild.png", Encoding.UTF8.GetBytes("png")));
        Assert.Contains("Fil: bild lades till ärendet", anna.Text);
        // The link is the file's base name, a 36-character GUID and the original extension, while
        // the event text uses only the base name.
        Assert.Matches("href='Uploads/bild\\.[0-9a-f-]{36}\\.png'>bild</a>", anna.Html);
        Assert.Equal("png", new Browser("anna").Get(System.Text.RegularExpressions.Regex.Match(anna.Html, "href='(Uploads/[^']+)'").Groups[1].Value));

        anna.Post("btnUploadFile", null, ("FileUpload1", "logg", Encoding.UTF8.GetBytes("ett")));
        anna.Post("btnUploadFile", null, ("FileUpload1", "logg", Encoding.UTF8.GetBytes("två")));
        // Two uploads with the same name and no extension still give two links, since each upload
        // gets its own GUID.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(anna.Html, "href='Uploads/logg\\.[0-9a-f-]{36}'>logg</a>").Count);
    }

    [Fact]
    public void FinishThenApproveOrReject()
    {
        int id = Db.NewCase("Avsluta mig", "anna", "hans");
        int other = Db.NewCase("Annat ärende", "anna", "hans");
        var hans = new Browser("hans");
        hans.Get("Case.aspx?Id=" + id);
        // Closing redirects to the finish page, with ref pointing back to the case.
        hans.Post("btnCloseCase");
        Assert.EndsWith("FinishCase.aspx?CaseId=" + id + "&ref=Case.aspx?Id=" + id, hans.Address.ToString());
        hans.Post("btnFinish", Fields("txtSolution", "Bytte kabel"));
        Assert.Equal("8|Bytte kabel", Db.Scalar("SELECT CONCAT_WS('|', CaseStatus, CaseSolution) FROM Cases WHERE CaseID = @p0", id));
        Assert.Contains("href=\"Case.aspx?Id=" + id + "\"", hans.Html);

        var adam = new Browser("adam");
        adam.Get("Case.aspx?Id=" + other);
        // Saving another case first checks that the approval below keeps this case's description,
        // solution and assignee.
        adam.Post("btnSave", Fields("txtDescription", "Annan text"));
        adam.Get("Case.aspx?Id=" + id);
        adam.Post("btnApproved");
        Assert.Equal("9|Avsluta mig|Bytte kabel|hans", Db.Scalar("SELECT CONCAT_WS('|', CaseStatus, CaseDescription, CaseSolution, CaseAssignedTo) FROM Cases WHERE CaseID = @p0", id));
        adam.Post("btnNotApproved");
        Assert.Equal(10, Db.Scalar("SELECT CaseStatus FROM Cases WHERE CaseID = @p0", id));

        // A contact row with its last flag set is expected to get an enabled approve button.
        Db.Scalar("INSERT INTO CaseContacts VALUES (@p0, 'dora', FALSE, TRUE)", id);
        var dora = new Browser("dora");
        dora.Get("Case.aspx?Id=" + id);
        Assert.DoesNotMatch("name=\"btnApproved\"[^>]*disabled", dora.Html);
        dora.Post("btnApproved");
        Assert.Equal(9, Db.Scalar("SELECT CaseStatus FROM Cases WHERE CaseID = @p0", id));
    }

    [Fact]
    public void UserInfoShowsTheUserReadOnly()
    {
        int id = Db.NewCase("Vem", "anna", "hans");
        var hans = new Browser("hans");
        hans.Get("Case.aspx?Id=" + id);
        Assert.Contains("UserInfo.aspx?UserID=anna&amp;ref=Case.aspx?Id=" + id, hans.Html);
        hans.Get("UserInfo.aspx?UserID=anna&ref=Case.aspx?Id=" + id);
        foreach (string text in new[] { "value=\"anna\"", "Anna Andersson", "anna@example.com", "010-111", "070-111", "href=\"Case.aspx?Id=" + id + "\"" })
        {
            Assert.Contains(text, hans.Html);
        }
        // Attribute order is not fixed, so readonly may come before or after the id.
        Assert.Matches("readonly[^>]*id=\"fvUserDetails_txtUserMail\"|id=\"fvUserDetails_txtUserMail\"[^>]*readonly", hans.Html);
        Assert.Matches("id=\"fvUserDetails_chkUserHandler\"[^>]*disabled", hans.Html);
    }
}
