/*
 * Checks the new-case page: a full save with category, device and file, the receipt that follows
 * it, and the validators that refuse a save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class NewCaseTests
{
    [Fact]
    public void SavedCaseWithFileAndDeviceIsShownOnItsReceipt()
    {
        // INSERT IGNORE lets a rerun pass when the device row already exists.
        Db.Scalar("INSERT IGNORE INTO Inventory VALUES ('LOCALHOST')");
        var browser = new Browser("hans");
        browser.Get("NewCase.aspx?ref=Cases.aspx");
        Assert.Contains("value=\"LOCALHOST\"", browser.Html);
        // The category value has the semicolon form from Util.GetCaseCategories, which the save
        // splits into three columns.
        browser.Post("btnSaveCase", new Dictionary<string, string>
        {
            ["cmbCaseReportedBy"] = "anna", ["cmbCaseGroup"] = "2", ["cmbCaseCategory"] = "Dator;Nätverk;Wifi",
            ["txtCaseName"] = "Nätverket går inte", ["txtCaseDescription"] = "Ingen kontakt", ["txtUserWorkPlace"] = "Plan 3",
        }, ("FileUpload1", "logg.txt", Encoding.UTF8.GetBytes("felrad")));

        Assert.Contains("NewCaseReceipt.aspx?Id=", browser.Address.ToString());
        int id = int.Parse(Regex.Match(browser.Html, "id=\"lblCaseID\">(\\d+)<").Groups[1].Value);
        Assert.Equal("anna|2|Dator|Nätverk|Wifi|0|1", Db.Scalar("SELECT CONCAT_WS('|', CaseReportedBy, CaseGroupID, CaseCategory1, CaseCategory2, CaseCategory3, CaseStatus, CaseNotify) FROM Cases WHERE CaseID = @p0", id));
        // The saved description gets the phone number and workplace appended; the phone is not
        // among the changes, so it is the value the page filled in.
        Assert.Equal("Ingen kontakt\n\nTelefonnummer:\n010-333\n\nArbetsplats:\nPlan 3", Db.Scalar("SELECT CaseDescription FROM Cases WHERE CaseID = @p0", id));
        Assert.Equal("LOCALHOST", Db.Scalar("SELECT DeviceName FROM CaseDevices WHERE CaseID = @p0", id));
        Assert.Equal("Fil: logg lades till ärendet", Db.Scalar("SELECT EventText FROM CaseEvents WHERE CaseID = @p0", id));
        Func<int, string> documentPath = caseId => (string)Db.Scalar("SELECT d.DocumentPath FROM Cases c JOIN DocLinks l ON l.LinkType = 'CSE' AND l.LinkId = c.CaseUniqueId JOIN Documents d ON d.DocumentId = l.DocumentId WHERE c.CaseID = @p0", caseId);
        string path = documentPath(id);
        Assert.Matches("^logg\\.[0-9a-f-]{36}\\.txt$", path);
        // The test binary sits four folders below the project root, so the path climbs back up to
        // src/Uploads.
        Assert.Equal("felrad", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../src/Uploads", path)));

        browser.Post("btnNewCase");
        browser.Post("btnSaveCase", new Dictionary<string, string> { ["txtCaseName"] = "Andra ärendet" }, ("FileUpload1", "logg", Encoding.UTF8.GetBytes("utan punkt")));
        // Tests run one at a time, so the next saved case gets the next number.
        Assert.Equal(id + 1, int.Parse(Regex.Match(browser.Html, "id=\"lblCaseID\">(\\d+)<").Groups[1].Value));
        // A file name without an extension is stored with no trailing extension.
        Assert.Matches("^logg\\.[0-9a-f-]{36}$", documentPath(id + 1));
        browser.Post("btnCase");
        Assert.EndsWith("Case.aspx?Id=" + (id + 1), browser.Address.ToString());

        browser.Get("NewCaseReceipt.aspx?Id=1%3C2");
        // The Id is echoed HTML-encoded, so the < shows as &lt;.
        Assert.Contains("id=\"lblCaseID\">1&lt;2<", browser.Html);
    }

    [Fact]
    public void MissingNameOrNotifyWithoutMailIsRefused()
    {
        object count = Db.Scalar("SELECT COUNT(*) FROM Cases");
        var browser = new Browser("anna");
        browser.Get("NewCase.aspx");
        browser.Post("btnSaveCase", new Dictionary<string, string> { ["txtCaseName"] = "" });
        Assert.Contains("Ange en rubrik", browser.Text);
        browser.Post("btnSaveCase", new Dictionary<string, string> { ["txtCaseName"] = "Utan e-post", ["txtUserMail"] = "" });
        Assert.Contains("Ange e-postadress för att få meddelanden", browser.Text);
        // Neither refused save stores a case, and the browser stays on the form.
        Assert.Equal(count, Db.Scalar("SELECT COUNT(*) FROM Cases"));
        Assert.EndsWith("NewCase.aspx", browser.Address.ToString());
    }
}
