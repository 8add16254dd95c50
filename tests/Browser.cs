using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the running site as a browser does: signs in with basic auth, keeps cookies, and posts a
/// page back with all its fields (hidden ones included), as changed by the test.
/// </summary>
public class Browser
{
    public static readonly string Url = Environment.GetEnvironmentVariable("HELPDESK_URL") ?? "http://127.0.0.1:8080/";
    public readonly CookieContainer Cookies;
    public string Html = "";
    public Uri Address;
    public HttpStatusCode Status;
    private readonly HttpClient client;

    public Browser(string user, string password = "hemligt", CookieContainer cookies = null)
    {
        Cookies = cookies ?? new CookieContainer();
        client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };
        if (user != null)
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
        }
    }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    /// <summary>
    /// Posts the current page back. Fields are named by their control ID (the end of their name);
    /// target is a button's ID, or the ID of an AutoPostBack control.
    /// </summary>
    public string Post(string target, Dictionary<string, string> changes = null, (string field, string name, byte[] data)? file = null)
    {
        var fields = Fields();
        foreach (var change in changes ?? new Dictionary<string, string>())
        {
            fields[Name(fields, change.Key)] = change.Value;
        }
        string targetName = Name(fields, target);
        if (Regex.IsMatch(Html, "<input[^>]*type=\"submit\"[^>]*name=\"" + Regex.Escape(targetName) + "\""))
        {
            fields[targetName] = "x";
        }
        else
        {
            fields["__EVENTTARGET"] = targetName;
        }
        var content = new MultipartFormDataContent();
        foreach (var field in fields.Where(f => f.Value != null))
        {
            content.Add(new StringContent(field.Value), field.Key);
        }
        if (file != null)
        {
            content.Add(new ByteArrayContent(file.Value.data), Name(fields, file.Value.field), file.Value.name);
        }
        return Send(new HttpRequestMessage(HttpMethod.Post, Address) { Content = content });
    }

    private string Send(HttpRequestMessage request)
    {
        HttpResponseMessage response = client.Send(request);
        // Redirects are followed here, since HttpClient would drop the sign-in on the way.
        while ((int)response.StatusCode / 100 == 3)
        {
            response = client.Send(new HttpRequestMessage(HttpMethod.Get, new Uri(response.RequestMessage.RequestUri, response.Headers.Location)));
        }
        Status = response.StatusCode;
        Address = response.RequestMessage.RequestUri;
        Html = response.Content.ReadAsStringAsync().Result;
        return Html;
    }

    /// <summary>
    /// The values a browser would send: inputs, checked boxes, text areas and selected options.
    /// </summary>
    private Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input\\b[^>]*>"))
        {
            string type = Attribute(input.Value, "type") ?? "text";
            string name = Attribute(input.Value, "name");
            if (name != null && Attribute(input.Value, "disabled") == null && (type == "text" || type == "hidden"
                || ((type == "checkbox" || type == "radio") && Attribute(input.Value, "checked") != null)))
            {
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
        }
        foreach (Match area in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
        {
            fields[Attribute(area.Groups[1].Value, "name")] = WebUtility.HtmlDecode(Regex.Replace(area.Groups[2].Value, "^\r?\n", ""));
        }
        foreach (Match select in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Groups[2].Value, "<option\\b[^>]*>");
            var chosen = options.FirstOrDefault(o => Attribute(o.Value, "selected") != null) ?? options.FirstOrDefault();
            if (Attribute(select.Groups[1].Value, "disabled") == null && chosen != null)
            {
                fields[Attribute(select.Groups[1].Value, "name")] = Attribute(chosen.Value, "value");
            }
        }
        return fields;
    }

    private string Name(Dictionary<string, string> fields, string id)
    {
        var names = fields.Keys.Concat(Regex.Matches(Html, "name=\"([^\"]+)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)));
        return names.FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? id;
    }

    private static string Attribute(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\b" + name + "(?:=\"([^\"]*)\"|[\\s/>])");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>
    /// The visible text of the page, tags dropped, white space folded.
    /// </summary>
    public string Text => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<script.*?</script>", " ", RegexOptions.Singleline), "<[^>]*>", " ")), "\\s+", " ");
}

/// <summary>
/// The site's database, for rows that a test needs and for what a job stored.
/// </summary>
public static class Db
{
    private static readonly string Connection = Environment.GetEnvironmentVariable("HELPDESK_DB") ?? "Server=127.0.0.1;Database=helpdesk;User ID=helpdesk;Password=helpdesk";

    public static object Scalar(string sql, params object[] values)
    {
        using var con = new MySqlConnection(Connection);
        con.Open();
        using var cmd = new MySqlCommand(sql, con);
        for (int i = 0; i < values.Length; i++)
        {
            cmd.Parameters.AddWithValue("@p" + i, values[i]);
        }
        return cmd.ExecuteScalar();
    }

    /// <summary>
    /// Adds a case and gives its number.
    /// </summary>
    public static int NewCase(string name, string reportedBy, string assignedTo = null, int status = 0, int group = 1)
    {
        return Convert.ToInt32(Scalar("INSERT INTO Cases (CaseName, CaseDescription, CaseReportedBy, CaseAssignedTo, CaseStatus, CaseGroupID, CaseUniqueId) VALUES (@p0, @p0, @p1, @p2, @p3, @p4, UUID()); SELECT LAST_INSERT_ID()",
            name, reportedBy, assignedTo, status, group));
    }
}
