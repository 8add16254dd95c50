using System;
using System.Web.UI;

/// <summary>
/// The cases whose name or description holds the session's search string: the user's own, or
/// every case where SearchOthers is 1. Each row opens the case and returns to AsRefferer.
/// </summary>
public partial class ucSearchResultGrid : UserControl
{
    public String AsRefferer = "Search.aspx";
}
