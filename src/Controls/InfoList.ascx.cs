using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The newest items of one kind (INFO, FAQ, KB) from table Info, each linking to AsRefferer?infoid=N.
/// </summary>
public partial class ucInfoList : UserControl
{
    public String InfoType = "INFO";
    public String AsRefferer = "info.aspx";
    public int RowCount = Int32.MaxValue;

    protected void sqlInfo_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {
        e.Command.Parameters["@InfoType"].Value = InfoType;
        e.Command.Parameters["@RowCount"].Value = RowCount;
    }
}
