using System;
using System.Data;
using System.Reflection;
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
        DataTable dt = Util.GetTable("SELECT Text FROM Translations WHERE page = @p0 AND `key` = @p1 AND LangID = @p2", PageName, Key, LangID);
        return (dt.Rows.Count > 0) ? dt.Rows[0]["Text"].ToString() : DefaultText;
    }

    /// <summary>
    /// Gives each control whose ID is a stored key of the page its stored text (a validator its
    /// error message). Lists are left alone: their Text selects an item.
    /// </summary>
    public static void Translate(Page page, String LangID)
    {
        DataTable dt = Util.GetTable("SELECT `key`, Text FROM Translations WHERE page = @p0 AND LangID = @p1", PageName(page), LangID);
        foreach (DataRow row in dt.Rows)
        {
            Control ctl = FindControl(page, row["key"].ToString());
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
