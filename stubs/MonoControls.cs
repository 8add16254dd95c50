// Host fixes for two of Mono's controls, mapped over them in web.config:
// - its TextBox writes a multi-line box's text after the page's indentation tabs, which the
//   browser then posts back as part of the text: MonoTextBox renders with no indentation;
// - its DropDownList shows a disabled item as any other: MonoDropDownList marks it disabled and
//   accepts only enabled items back.
using System.Web;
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

public class MonoDropDownList : DropDownList
{
    protected override void RenderContents(HtmlTextWriter writer)
    {
        foreach (ListItem item in Items)
        {
            writer.WriteBeginTag("option");
            if (item.Selected)
            {
                writer.WriteAttribute("selected", "selected");
            }
            if (item.Enabled)
            {
                Page.ClientScript.RegisterForEventValidation(UniqueID, item.Value);
            }
            else
            {
                writer.WriteAttribute("disabled", "disabled");
            }
            writer.WriteAttribute("value", item.Value, true);
            writer.Write(HtmlTextWriter.TagRightChar);
            HttpUtility.HtmlEncode(item.Text, writer);
            writer.WriteEndTag("option");
            writer.WriteLine();
        }
    }
}
