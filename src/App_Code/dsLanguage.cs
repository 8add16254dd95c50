using System;
using System.Data;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Texts from table Translations, stored by page (file name), key and language.
/// </summary>
public class dsLanguage
{
    private static String PageName(Page page)
    {
        return System.IO.Path.GetFileName(page.AppRelativeVirtualPath);
    }

    /// <summary>
    /// The stored text for the key, or DefaultText where none is stored.
    /// </summary>
    public static String GetText(Page page, String Key, String LangID, String DefaultText)
    {
        return GetText(PageName(page), Key, LangID, DefaultText);
    }

    internal static String GetText(String PageName, String Key, String LangID, String DefaultText)
    {
        foreach (DataRow row in Texts(LangID).Rows)
        {
            if (Matches(row["page"], PageName) && Matches(row["key"], Key))
            {
                return row["Text"].ToString();
            }
        }
        return DefaultText;
    }

    /// <summary>
    /// The language's texts, read once a request: a list page asks for one a row.
    /// </summary>
    private static DataTable Texts(String LangID)
    {
        String CacheKey = "Translations:" + LangID;
        DataTable dt = HttpContext.Current.Items[CacheKey] as DataTable;
        if (dt == null)
        {
            dt = Util.GetTable("SELECT page, `key`, Text FROM Translations WHERE LangID = @p0", LangID);
            HttpContext.Current.Items[CacheKey] = dt;
        }
        return dt;
    }

    // Page names and keys compare as the database compares them: case aside.
    private static bool Matches(Object Stored, String Wanted)
    {
        return String.Equals(Stored.ToString(), Wanted, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gives each control whose ID is a stored key of the page its stored text (a validator its
    /// error message). Lists are left alone: their Text selects an item.
    /// </summary>
    public static void Translate(Page page, String LangID)
    {
        foreach (DataRow row in Texts(LangID).Rows)
        {
            Control ctl = Matches(row["page"], PageName(page)) ? FindControl(page, row["key"].ToString()) : null;
            if (ctl != null && !(ctl is ListControl))
            {
                PropertyInfo prop = ctl.GetType().GetProperty((ctl is BaseValidator) ? "ErrorMessage" : "Text");
                if (prop != null)
                {
                    prop.SetValue(ctl, row["Text"].ToString(), null);
                }
            }
        }
    }

    private static Control FindControl(Control parent, String ID)
    {
        foreach (Control child in parent.Controls)
        {
            Control found = (child.ID == ID) ? child : FindControl(child, ID);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
