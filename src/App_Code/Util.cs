using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI;

/// <summary>
/// Shared helpers of the pages.
/// </summary>
public class Util
{
    private const String SettingsCookie = "HelpDeskSettings";

    /// <summary>
    /// Runs a query against the site's database. The values are passed as @p0, @p1, ...
    /// </summary>
    internal static DataTable GetTable(String Sql, params Object[] Values)
    {
        ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["HelpDesk"];
        DbProviderFactory factory = DbProviderFactories.GetFactory(cs.ProviderName);
        using (DbConnection con = factory.CreateConnection())
        {
            con.ConnectionString = cs.ConnectionString;
            DbCommand cmd = con.CreateCommand();
            cmd.CommandText = Sql;
            for (int i = 0; i < Values.Length; i++)
            {
                DbParameter par = cmd.CreateParameter();
                par.ParameterName = "@p" + i;
                par.Value = Values[i] ?? DBNull.Value;
                cmd.Parameters.Add(par);
            }
            DbDataAdapter da = factory.CreateDataAdapter();
            da.SelectCommand = cmd;
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
    }

    /// <summary>
    /// The translated name of a status or priority, e.g. key "CaseStatusNew"; the name itself
    /// where none is stored.
    /// </summary>
    public static String GetEnumTranslation(String LangID, Page page, Enum Value)
    {
        return dsLanguage.GetText("Enum", Value.GetType().Name + Value, LangID, Value.ToString());
    }

    /// <summary>
    /// The folder that uploaded files are saved in, ending with a separator.
    /// </summary>
    public static String GetFileUploadPath()
    {
        String path = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["FileUploadPath"]);
        return path.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
    }

    public static String GetImageUrl(String ImageName, Page page)
    {
        return page.ResolveUrl("~/Images/" + ImageName + ".gif");
    }

    /// <summary>
    /// The user's saved settings, or null when the browser has none.
    /// </summary>
    public static NameValueCollection LoadSettingsFromCookie(Page page)
    {
        HttpCookie cookie = page.Request.Cookies[SettingsCookie];
        if (cookie == null)
        {
            return null;
        }
        NameValueCollection Settings = new NameValueCollection();
        foreach (String Key in cookie.Values)
        {
            Settings[Key] = HttpUtility.UrlDecode(cookie.Values[Key]);
        }
        return Settings;
    }

    /// <summary>
    /// Saves one setting in the settings cookie, keeping the others, for a year.
    /// </summary>
    public static void SaveSettingToCookie(Page page, String Key, String Value)
    {
        HttpCookie cookie = new HttpCookie(SettingsCookie);
        NameValueCollection Settings = LoadSettingsFromCookie(page) ?? new NameValueCollection();
        Settings[Key] = Value;
        // Encoded, since a comma (as in the status lists) would end the value.
        foreach (String Name in Settings)
        {
            cookie.Values[Name] = HttpUtility.UrlEncode(Settings[Name]);
        }
        cookie.Expires = DateTime.Now.AddYears(1);
        page.Response.Cookies.Set(cookie);
    }

    /// <summary>
    /// The case categories as Text ("A / B / C") and Value ("A;B;C", as the new-case page splits it).
    /// </summary>
    public static DataTable GetCaseCategories(Page page)
    {
        return GetTable("SELECT CONCAT_WS(' / ', Category1, Category2, Category3) AS Text, CONCAT_WS(';', Category1, Category2, Category3) AS Value FROM CaseCategories ORDER BY Text");
    }
}
