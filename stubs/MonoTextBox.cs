// Host fix for Mono's TextBox: it writes a multi-line box's text after the page's indentation
// tabs, which the browser then posts back as part of the text. Mapped over TextBox in web.config,
// this one renders with no indentation.
using System.Web.UI;
using System.Web.UI.WebControls;

public class MonoTextBox : TextBox
{
    protected override void Render(HtmlTextWriter writer)
    {
        int Indent = writer.Indent;
        writer.Indent = 0;
        base.Render(writer);
        writer.Indent = Indent;
    }
}
