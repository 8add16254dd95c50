// Stand-in for AjaxControlToolkit's TabContainer and TabPanel: the panels are shown one below
// the other, each under its header text, with no client script.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [ParseChildren(false)]
    public class TabContainer : WebControl, INamingContainer
    {
    }

    [ParseChildren(true)]
    public class TabPanel : WebControl, INamingContainer
    {
        public string HeaderText { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            if (ContentTemplate != null)
            {
                ContentTemplate.InstantiateIn(this);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.H4);
            writer.WriteEncodedText(HeaderText);
            writer.RenderEndTag();
            base.RenderContents(writer);
        }
    }
}
