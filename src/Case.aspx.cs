/*
 * Runs the case detail page. Page_Init reads the signed-in user from session. Page_Load uses that
 * user's roles, and whether they are a contact on this case, to decide which buttons show, which
 * are enabled and whether edit mode is on. Page_PreRenderComplete runs after every event handler:
 * it shows either the drop-down or the read-only text box for each header field, translates the
 * drop-down texts and sets the user-info icons. The button handlers store values in session keys
 * such as UpdateCaseStatus or UniversalTime and then call Insert or Update, so each key must be
 * set before the call that follows it.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;

public partial class frmCase : PageBase
{
    /// <summary>
    /// Filled in Page_Init from the UserInfo session entry. Page_Load reads its role flags, so that
    /// entry must be present before this page runs.
    /// </summary>
    private dsUser CurrentUser;
    /// <summary>
    /// Lives only for one request. Page_Load sets it and Page_PreRenderComplete reads it, so it is
    /// worked out again on every postback. It is true for an administrator, or for a handler who is
    /// also a handler contact on this case.
    /// </summary>
    private bool bEditMode;

    /// <summary>
    /// Replaces the text of each item that has a value with the translation of its CaseStatus for
    /// the session language. The value is written back in plain integer form, so "02" becomes "2".
    /// Items with an empty value keep their text.
    /// </summary>
    protected void LoadStatus()
    {
        DropDownList cmbCaseStatus = fvHeader.FindControl("cmbCaseStatus") as DropDownList;
        int i;
        CaseStatus status;

        string langID = Session["DuoSTATIONLangID"].ToString();

        for (i = 0; i < cmbCaseStatus.Items.Count; i++)
        {
            if (cmbCaseStatus.Items[i].Value != "")
            {
                status = (CaseStatus)Convert.ToInt32(cmbCaseStatus.Items[i].Value);
                cmbCaseStatus.Items[i].Text = Util.GetEnumTranslation(langID, this, status);
                cmbCaseStatus.Items[i].Value = Convert.ToString(Convert.ToInt32(status));
            }
        }
    }

    /// <summary>
    /// Works like LoadStatus, but for the priority list and its CasePriority translations.
    /// </summary>
    protected void LoadPriority()
    {
        DropDownList cmbCasePriority;
        CasePriority priority;

        string langID = Session["DuoSTATIONLangID"].ToString();

        cmbCasePriority = fvHeader.FindControl("cmbCasePriority") as DropDownList;

        for (int i = 0; i < cmbCasePriority.Items.Count; i++)
        {
            if (cmbCasePriority.Items[i].Value != "")
            {
                priority = (CasePriority)Convert.ToInt32(cmbCasePriority.Items[i].Value);
                cmbCasePriority.Items[i].Text = Util.GetEnumTranslation(langID, this, priority);
                cmbCasePriority.Items[i].Value = Convert.ToString(Convert.ToInt32(priority));
            }
        }
    }

    /// <summary>
    /// Relabels the handler list by position. Item 0 keeps only its translated placeholder text.
    /// Item i takes its login name and full name from row i-1 of the handler query, so the query
    /// must return rows in the list's order and at least one row fewer than the list has items.
    /// </summary>
    protected void LoadCaseHandlers()
    {
        DropDownList cmbCaseHandlers;
        DataView validUsers;
        int i;

        string langID = Session["DuoSTATIONLangID"].ToString();

        cmbCaseHandlers = fvHeader.FindControl("cmbCaseHandlers") as DropDownList;
        cmbCaseHandlers.Items[0].Text = dsLanguage.GetText(this, cmbCaseHandlers.ID, langID, "< Välj handläggare >");

        //Find valid handlers
        validUsers = (DataView)sqlCaseHandlers.Select(DataSourceSelectArguments.Empty);

        //Fill caseHandlers list
        for (i = 1; i < cmbCaseHandlers.Items.Count; i++)
        {
            cmbCaseHandlers.Items[i].Value = validUsers[i-1]["UserLoginName"].ToString();
            cmbCaseHandlers.Items[i].Text = validUsers[i-1]["UserFullName"].ToString();
            // Each item starts disabled. Only a row whose UserHandler column is not empty enables
            // it, using that column's boolean. DBNull prints as empty, so such a user stays listed
            // but cannot be chosen.
            cmbCaseHandlers.Items[i].Enabled = false;
            
            if (validUsers[i - 1]["UserHandler"].ToString() != "")
            {
                cmbCaseHandlers.Items[i].Enabled = (bool)validUsers[i - 1]["UserHandler"];
            }
        }
    }

    /// <summary>
    /// Runs before Page_Load, so CurrentUser is ready for the role checks made there.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        CurrentUser = Session["UserInfo"] as dsUser;
    }

    /// <summary>
    /// Runs after the postback event handlers, so the layout uses this request's bEditMode and
    /// whatever the Save or Don't Save handlers have just rebound.
    /// </summary>
    protected void Page_PreRenderComplete(object sender, EventArgs e)
    {
        AjaxControlToolkit.TabContainer tc;
        AjaxControlToolkit.TabPanel tabDescription, tabSolution;
        TextBox txt;
        DropDownList cmb;

        string langID = Session["DuoSTATIONLangID"].ToString();

        // The description and solution boxes sit inside tab panels in fvDetails, so they are
        // reached through the tab container.
        tc = (AjaxControlToolkit.TabContainer)fvDetails.FindControl("tcDescription");
        tabDescription = (AjaxControlToolkit.TabPanel)tc.FindControl("tabDescription");
        tabSolution = (AjaxControlToolkit.TabPanel)tc.FindControl("tabSolution");
        
        ((TextBox)tabDescription.FindControl("txtDescription")).ReadOnly = !bEditMode;
        ((TextBox)tabSolution.FindControl("txtSolution")).ReadOnly = !bEditMode; 

        // Each header field is a pair: an editable control and a read-only text box. Exactly one
        // of the two is visible, depending on bEditMode. For the calculated date the editable side
        // is txtCaseCalcDateEdit.
        cmb = (DropDownList)fvHeader.FindControl("cmbCaseGroupID");
        cmb.Items[0].Text = dsLanguage.GetText(this, cmb.ID, langID, "< välj grupp >");
        cmb.Visible = bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCaseGroupName");
        txt.Visible = !bEditMode;

        cmb = (DropDownList)fvHeader.FindControl("cmbCaseStatus");
        cmb.Visible = bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCaseStatus");
        txt.Visible = !bEditMode;

        cmb = (DropDownList)fvHeader.FindControl("cmbCasePriority");
        cmb.Visible = bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCasePriority");
        txt.Visible = !bEditMode;

        cmb = (DropDownList)fvHeader.FindControl("cmbCaseHandlers");
        cmb.Visible = bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCaseAssignedTo");
        txt.Visible = !bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCaseCalcDateEdit");
        txt.Visible = bEditMode;

        txt = (TextBox)fvHeader.FindControl("txtCaseCalcDate");
        txt.Visible = !bEditMode;

        // Set here, after the header's last data binding, which makes its icons anew.
        SetUserInfoIcon((ImageButton)fvHeader.FindControl("imgCaseReportedByInfo"), (sqlGetCase.Select(DataSourceSelectArguments.Empty) as DataView)[0]["CaseReportedBy"]);
        // The assigned-to icon follows the currently selected login name, which may be an unsaved
        // choice. The reported-by icon reads the stored case row.
        SetUserInfoIcon((ImageButton)fvHeader.FindControl("imgCaseAssignedToInfo"), ((DropDownList)fvHeader.FindControl("cmbCaseHandlers")).SelectedValue);

        // These run on every request after the event handlers, so items rebound during this
        // request also get translated text.
        LoadStatus();
        LoadPriority();
        LoadCaseHandlers();
        dsLanguage.Translate(this, langID);
    }

    /// <summary>
    /// Makes the icon a cross-page link to the user info page only when a user value exists, with
    /// ref pointing back to this case. Null, or DBNull, which prints as empty, hides the icon and
    /// clears its target.
    /// </summary>
    protected void SetUserInfoIcon(System.Web.UI.WebControls.ImageButton img, Object usr)
    {
        if ((usr != null) && (usr.ToString() != ""))
        {
            img.PostBackUrl = "~/UserInfo.aspx?UserID=" + usr.ToString() + "&ref=Case.aspx?Id=" + Request.QueryString["id"];
            img.Visible = true;
        }
        else
        {
            img.PostBackUrl = "";
            img.Visible = false;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        DropDownList cmb = fvHeader.FindControl("cmbCaseHandlers") as DropDownList;
        ListItem li = cmb.Items.FindByValue("TV");
        if (li != null)
        {
            li.Enabled = false;
        }

        // Both flags come from the first row of the case contact query. That query must return a
        // row whose values print as True or False, because Boolean.Parse throws on anything else,
        // including the empty text of DBNull.
        bool isCaseContactUserHandler = Boolean.Parse((sqlIsCaseContact.Select(DataSourceSelectArguments.Empty) as DataView)[0]["CaseHandler"].ToString());
        bool isCaseContactUserDecisionMaker = Boolean.Parse((sqlIsCaseContact.Select(DataSourceSelectArguments.Empty) as DataView)[0]["CaseDecisionMaker"].ToString());

        // Visibility depends on roles alone. Enabled also needs the matching case contact flag, so
        // a handler who is not a contact on this case sees the buttons greyed out. An
        // administrator gets every button shown and enabled except Not Finished, which is always
        // hidden and disabled.
        btnCloseCase.Visible = CurrentUser.UserHandler || CurrentUser.UserAdministrator;
        btnNotFinished.Visible = false;
        btnSave.Visible = CurrentUser.UserHandler || CurrentUser.UserAdministrator;
        btnDontSave.Visible = CurrentUser.UserHandler || CurrentUser.UserAdministrator;
        btnApproved.Visible = CurrentUser.UserDecisionMaker || CurrentUser.UserAdministrator;
        btnNotApproved.Visible = CurrentUser.UserDecisionMaker || CurrentUser.UserAdministrator;

        btnCloseCase.Enabled = (CurrentUser.UserHandler && isCaseContactUserHandler) || CurrentUser.UserAdministrator;
        btnNotFinished.Enabled = false;
        btnSave.Enabled = (CurrentUser.UserHandler && isCaseContactUserHandler) || CurrentUser.UserAdministrator;
        btnDontSave.Enabled = (CurrentUser.UserHandler && isCaseContactUserHandler) || CurrentUser.UserAdministrator;
        btnApproved.Enabled = (CurrentUser.UserDecisionMaker && isCaseContactUserDecisionMaker) || CurrentUser.UserAdministrator;
        btnNotApproved.Enabled = (CurrentUser.UserDecisionMaker && isCaseContactUserDecisionMaker) || CurrentUser.UserAdministrator;

        // Edit mode uses the same rule as the Save button, so the fields can be edited exactly
        // when Save is enabled.
        bEditMode = ((CurrentUser.UserHandler && isCaseContactUserHandler) || CurrentUser.UserAdministrator);

        // The key handlers are only set on first load, because a control's attributes are kept in
        // view state across postbacks.
        if (!Page.IsPostBack) 
        {
            // Pressing Enter in a box clicks its matching button and returns false to cancel the
            // keystroke's default action.
            txtCaseEventText.Attributes["onkeydown"] = "if(event.keyCode == 13) { document.getElementById('" + btnAddCaseEvent.UniqueID + "').click();return false;} else { return true; }";
            FileUpload1.Attributes["onkeydown"] = "if(event.keyCode == 13) { document.getElementById('" + btnUploadFile.UniqueID + "').click();return false;} else { return true; }";
        }
    }

    /// <summary>
    /// Puts the current UTC time in session before the insert, then empties the box so the same
    /// text is not posted again.
    /// </summary>
    protected void btnAddCaseEvent_Click(object sender, EventArgs e)
    {
        Session["UniversalTime"] = DateTime.Now.ToUniversalTime();
        sqlGetCaseEvents.Insert();
        txtCaseEventText.Text = ""; 
    }

    /// <summary>
    /// Runs its steps in this order: save the file, insert the document row, link it to the case,
    /// log an event, rebind the document list. The session keys for each insert are set just before
    /// that insert.
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string fileGuidName = Guid.NewGuid().ToString();

        // The GUID G is added after every dot, not just the last one, so report.v2.pdf becomes
        // report.G.v2.G.pdf. A name without a dot gets .G added at the end.
        string fileName = FileUpload1.FileName.Contains(".") ? FileUpload1.FileName.Replace(".", "." + fileGuidName + ".") : FileUpload1.FileName + "." + fileGuidName;
        string filePath = Util.GetFileUploadPath() + fileName; // GUID in the file name decreases probability of filename collision
        FileUpload1.SaveAs(filePath);

        // The same GUID is the document id and part of the stored file name. Only that name is
        // stored as the path, not the upload folder.
        Session["NewDocumentId"] = fileGuidName;
        Session["NewDocumentName"] = System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName);
        Session["NewDocumentPath"] = fileName;
        sqlDocuments.Insert();

        Session["DocLinkDocumentId"] = fileGuidName;
        Session["DocLinkLinkType"] = "CSE";
        // The link points at the case's unique id from the case row, not at the id in the query
        // string.
        Session["DocLinkLinkId"] = (sqlGetCase.Select(DataSourceSelectArguments.Empty) as DataView)[0]["CaseUniqueId"].ToString();
        sqlDocLinks.Insert();

        // Log file upload
        Session["UniversalTime"] = DateTime.Now.ToUniversalTime();
        // The log entry goes through the event text box, the same insert a typed event uses. The
        // box is emptied afterwards.
        txtCaseEventText.Text = "Fil: " + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName) + " lades till ärendet";
        sqlGetCaseEvents.Insert();
        txtCaseEventText.Text = "";

        // DataBind Documents repeater (incl. uploaded file)
        sqlCaseDocuments.Select(DataSourceSelectArguments.Empty);
        // Rebinds here so the new file shows in this response.
        repCaseDocuments.DataBind();
    }

    protected void btnFinishCase_click(object sender, EventArgs e)
    {
        // Sends the case id to the finish page, with a reference back to this case.
        Response.Redirect("FinishCase.aspx?CaseId=" + Request.QueryString["id"] + "&ref=Case.aspx?Id=" + Request.QueryString["id"]);
    }

    protected void btnNotFinished_click(object sender, EventArgs e)
    {
        Session["UpdateCaseStatus"] = CaseStatus.New;
        sqlGetCase.Update();
    }

    protected void btnApproved_click(object sender, EventArgs e)
    {
        // Approve and reject differ only in the CaseStatus they store before the update.
        Session["UpdateCaseStatus"] = CaseStatus.FinishedApproved;
        sqlGetCase.Update();
    }

    protected void btnNotApproved_Click(object sender, EventArgs e)
    {
        Session["UpdateCaseStatus"] = CaseStatus.FinishedRejected;
        sqlGetCase.Update();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Runs only when every validator on the page passes. It copies each editable field into
        // its session key, then updates the case once.
        if (Page.IsValid)
        {
            string date;
            AjaxControlToolkit.TabContainer tc = (AjaxControlToolkit.TabContainer)fvDetails.FindControl("tcDescription");
            AjaxControlToolkit.TabPanel tabDescription = (AjaxControlToolkit.TabPanel)tc.FindControl("tabDescription");
            AjaxControlToolkit.TabPanel tabSolution = (AjaxControlToolkit.TabPanel)tc.FindControl("tabSolution");
            Session["UpdateCaseDescription"] = ((TextBox)tabDescription.FindControl("txtDescription")).Text;
            Session["UpdateCaseSolution"] = ((TextBox)tabSolution.FindControl("txtSolution")).Text;
            // Status and priority are stored as the integer strings that LoadStatus and
            // LoadPriority wrote as item values.
            Session["UpdateCaseStatus"] = ((DropDownList)fvHeader.FindControl("cmbCaseStatus")).SelectedValue;
            Session["UpdateCasePriority"] = ((DropDownList)fvHeader.FindControl("cmbCasePriority")).SelectedValue;
            Session["UpdateCaseGroupID"] = ((DropDownList)fvHeader.FindControl("cmbCaseGroupID")).SelectedValue;
            Session["UpdateCaseAssignedTo"] = ((DropDownList)fvHeader.FindControl("cmbCaseHandlers")).SelectedValue;
            date = ((TextBox)fvHeader.FindControl("txtCaseCalcDateEdit")).Text;

            // An empty box stores null, which clears the date. Any other text is parsed with the
            // current culture and throws if it is not a date.
            if (date != "")
            {
                Session["UpdateCaseCalcDate"] = Convert.ToDateTime(date);
            }
            else
            {
                Session["UpdateCaseCalcDate"] = null;
            }

            sqlGetCase.Update();

            // The saved fields follow UpdateCaseDescription in the update, so removing it keeps a
            // later status change on this or another case from writing them again.
            Session.Remove("UpdateCaseDescription");
        }
    }

    protected void btnDontSave_Click(object sender, EventArgs e)
    {
        // Rebinding the whole page reloads every bound control from its data source, which
        // discards unsaved edits.
        DataBind();
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        BackToRefferer();
    }

    protected void fvDetails_Load(object sender, EventArgs e)
    {
        // Puts the cursor in the event text box each time the details form loads.
        txtCaseEventText.Focus();
    }
    
    protected void cvCaseCalcDateEdit_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // Accepts any text that Convert.ToDateTime can parse with the current culture. Only the
        // result of the check is kept, not the date itself.
        try
        {
            Convert.ToDateTime(args.Value);
            args.IsValid = true;
        }
        catch
        {
            args.IsValid = false;
        }
    }

    protected void cmbCaseStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Builds the icon key from Img and the status enum's name. An integer with no CaseStatus
        // member formats as its number, giving a key such as Img7. An empty value leaves the icon
        // unchanged.
        Image img = fvHeader.FindControl("imgCaseStatus") as Image;
        DropDownList cmb = sender as DropDownList;

        if (cmb.SelectedValue != "")
        {
            int status = Convert.ToInt32(cmb.SelectedValue);
            img.ImageUrl = Util.GetImageUrl("Img" + (CaseStatus)status, this.Page);
        }
    }

    protected void cmbCasePriority_SelectedIndexChanged(object sender, EventArgs e)
    {
        Image img = fvHeader.FindControl("imgCasePriority") as Image;
        DropDownList cmb = sender as DropDownList;

        // The selected value must be an integer string, because Convert.ToInt32 throws on empty
        // text.
        int priority = Convert.ToInt32(cmb.SelectedValue);
        img.ImageUrl = Util.GetImageUrl("Img" + (CasePriority)priority, this.Page);
    }

    protected void gridEvents_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // RowState is a set of flags, so rows that are also in edit or selected state match
        // neither test and keep their CSS class.
        if (e.Row.RowType == DataControlRowType.DataRow && e.Row.RowState == DataControlRowState.Normal)
        {
            e.Row.CssClass = "normal";
        }
        if (e.Row.RowType == DataControlRowType.DataRow && e.Row.RowState == DataControlRowState.Alternate)
        {
            e.Row.CssClass = "alternate";
        }
    }
}
