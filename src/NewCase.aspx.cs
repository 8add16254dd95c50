/*
 * Form for reporting a new case. On first load, Page_Load shows or hides optional rows according
 * to appSettings, tries to prefill the device name from the client's reverse DNS name, and fills
 * the reporter, category and contact fields. It also stores a fresh NewCaseUid in Session.
 * btnSaveCase_Click then stores each value in Session and calls Insert on the matching data
 * source. The optional attachment is saved and linked to NewCaseUid first, then the case row is
 * inserted, then the file event and device link. Finally it redirects to the receipt using the id
 * captured in sqlCase_Inserted.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class frmNewCase : PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        String LangCode = Session["DuoSTATIONLangID"].ToString();
        dsLanguage.Translate(this, LangCode);

        // Relabels the first item defined in each dropdown's markup on every request.
        cmbCaseGroup.Items[0].Text = dsLanguage.GetText(this, cmbCaseGroup.ID, LangCode, "< välj grupp >");
        cmbCaseCategory.Items[0].Text = dsLanguage.GetText(this, cmbCaseCategory.ID, LangCode, "< välj kategori >");

        if (!Page.IsPostBack)
        {
            // A missing value or "0" hides the row, "2" shows it and enables its required
            // validator, and any other value such as "1" shows it as optional.
            String SettingValue = ConfigurationManager.AppSettings["NewCaseUseDeviceName"];
            if (SettingValue == null || SettingValue == "0") {
                this.trCaseDeviceName.Visible = false;
            } else if (SettingValue == "2") {
                this.rfvCaseDeviceName.Enabled = true;
            }
            
            SettingValue = ConfigurationManager.AppSettings["NewCaseUseTelephone"];
            if (SettingValue == null || SettingValue == "0") {
                this.trUserTelephone.Visible = false;
            } else if (SettingValue == "2") {
                this.rfvUserTelephone.Enabled = true;
            }

            SettingValue = ConfigurationManager.AppSettings["NewCaseUseWorkplace"];
            if (SettingValue == null || SettingValue == "0")
            {
                this.trUserWorkplace.Visible = false;
            }
            else if (SettingValue == "2")
            {
                this.rfvUserWorkplace.Enabled = true;
            }

            // Reporter, group and category have only show and hide; these rows have no required
            // mode.
            SettingValue = ConfigurationManager.AppSettings["NewCaseUseReportedBy"];
            if (SettingValue == null || SettingValue == "0") {
                this.trCaseReportedBy.Visible = false;
            }

            SettingValue = ConfigurationManager.AppSettings["NewCaseUseCaseGroup"];
            if (SettingValue == null || SettingValue == "0")
            {
                this.trCaseGroup.Visible = false;
            }                                  

            SettingValue = ConfigurationManager.AppSettings["NewCaseUseCaseCategory"];
            if (SettingValue == null || SettingValue == "0")
            {
                this.trCaseCategory.Visible = false;
            }

            // Only when the device row is shown, looks up a host name for the client address. Any
            // failure is swallowed and leaves the field empty.
            if (trCaseDeviceName.Visible)  
            {
                try {
                    String SenderAdress = Request.UserHostAddress;
                    System.Net.IPHostEntry ClientInfo = System.Net.Dns.GetHostEntry(SenderAdress);
                    // A host name equal to the address text counts as no name, so the field is
                    // cleared.
                    if (SenderAdress != ClientInfo.HostName)
                    {
                        //Avkontera FQDN för att få hostname:
                        // Keeps the first label of the FQDN, upper-cased. For example,
                        // "pc042.corp.local" gives "PC042".
                        String[] Hostname = ClientInfo.HostName.Split('.');
                        String DevName = Hostname[0].ToUpper();

                        // The name is used only if Inventory has a row with it, so unknown
                        // machines leave the field empty.
                        this.sqlDevices.SelectCommand = "SELECT * FROM Inventory WHERE InventoryName = @InventoryName";
                        this.sqlDevices.SelectParameters.Add("InventoryName", DevName);
                        DataView dvDevices = (DataView)this.sqlDevices.Select(DataSourceSelectArguments.Empty);
                        if (dvDevices.Count > 0)
                        {
                            this.txtCaseDeviceName.Text = DevName;
                        }
                    }
                    else
                    {
                        this.txtCaseDeviceName.Text = "";
                    }
                        
                } catch {
                    //Fånga ev okända undantag 
                } 
            }              

            cmbCaseReportedBy.DataSource = sqlGetUsers.Select(DataSourceSelectArguments.Empty);
            cmbCaseReportedBy.DataBind();
            // Preselects the logged-in user; this needs Session["UserInfo"] to hold a dsUser.
            cmbCaseReportedBy.SelectedValue = (Session["UserInfo"] as dsUser).UserLoginName;

            // Category values are later split on ';' into up to three levels.
            cmbCaseCategory.DataSource = Util.GetCaseCategories(this.Page);
            cmbCaseCategory.DataBind();

            // Prefills telephone and mail from the first returned row.
            DataView dvUserInfo = (DataView)sqlUserInfo.Select(DataSourceSelectArguments.Empty);
            if (dvUserInfo.Count > 0)
            {
                this.txtUserTelephone.Text = dvUserInfo[0]["UserTelephone"].ToString();
                this.txtUserMail.Text = dvUserInfo[0]["UserMail"].ToString();
                // Notification starts ticked only when a mail address exists, and cannot be turned
                // on without one. With no user row, it stays disabled.
                this.chkCaseNotify.Checked = (this.txtUserMail.Text != "");
                this.chkCaseNotify.Enabled = chkCaseNotify.Checked;
            }
            else
            {
                this.chkCaseNotify.Enabled = false;
            }

            // A new GUID is made for each form; AttachFile links the uploaded document to it
            // before the case row exists.
            this.Session["NewCaseUid"] = System.Guid.NewGuid().ToString();
            // Enter in the case name field clicks Save and returns false to stop the browser's
            // default form submit.
            this.txtCaseName.Attributes["onkeydown"] = "if(event.keyCode == 13) { document.getElementById('" + btnSaveCase.UniqueID + "').click();return false;} else { return true; }";
        }

        // Runs on postbacks too, so Session follows the reporter currently selected.
        this.Session["NewCaseSelectedLoginName"] = cmbCaseReportedBy.SelectedValue;
    }

    protected void btnSaveCase_Click(object sender, EventArgs e)
    {
        // IsValid includes cvtxtUserMail_ServerValidate, so mail is required only when
        // notification is ticked.
        if (Page.IsValid) {
            String LangCode = Session["DuoSTATIONLangID"].ToString();
            String LabelFrom;

            if (FileUpload1.FileName != "")
            {
                AttachFile();
            }

            this.Session["NewCaseCategory1"] = null;
            this.Session["NewCaseCategory2"] = null;
            this.Session["NewCaseCategory3"] = null;
            if (cmbCaseCategory.SelectedValue != "")
            {
                // GetUpperBound(0) is the last index. "A;B" sets Category1 "A" and Category2 "B"
                // and leaves Category3 null; parts after the third are ignored.
                String[] selcats = cmbCaseCategory.SelectedValue.Split(';');

                this.Session["NewCaseCategory1"] = selcats[0];
                if (selcats.GetUpperBound(0) > 0)
                {
                    this.Session["NewCaseCategory2"] = selcats[1];
                }
                if (selcats.GetUpperBound(0) > 1)
                {
                    this.Session["NewCaseCategory3"] = selcats[2];
                }                
            }

            this.Session["NewCaseGroupID"] = null;
            if (cmbCaseGroup.SelectedValue != "")
            {
                this.Session["NewCaseGroupID"] = cmbCaseGroup.SelectedValue;
            }

            // Phone and workplace are appended to the description after a blank line, each under
            // its localized label, as in "text\n\nLabel:\n123".
            if ( this.txtUserTelephone.Visible && this.txtUserTelephone.Text != "" ) {
                LabelFrom = dsLanguage.GetText(this, "UserTelephone", LangCode, "Telefonnummer");
                this.txtCaseDescription.Text = this.txtCaseDescription.Text + "\n\n" + LabelFrom + ":\n" + this.txtUserTelephone.Text;
            }

            if ( this.txtUserWorkPlace.Visible && this.txtUserWorkPlace.Text != "" ) {
                LabelFrom = dsLanguage.GetText(this, "UserWorkplace", LangCode, "Arbetsplats");
                this.txtCaseDescription.Text = this.txtCaseDescription.Text + "\n\n" + LabelFrom + ":\n" + this.txtUserWorkPlace.Text;
            }

            this.Session["CurrentUniversalTime"] = DateTime.Now.ToUniversalTime();
            
            // sqlCase_Inserted runs after this and stores the new case id used by the redirect.
            this.sqlCase.Insert();

            if (FileUpload1.FileName != "") 
            {
                String FileBaseName = FileUpload1.FileName;
                // Removes only the last extension, so "report.v2.pdf" gives "report.v2"; a name
                // without a dot is kept whole.
                if (FileBaseName.LastIndexOf(".") >= 0)
                {
                    FileBaseName = FileBaseName.Substring(0, FileBaseName.LastIndexOf("."));
                }
                this.Session["UniversalTime"] = DateTime.Now.ToUniversalTime();
                this.Session["NewCaseEventText"] = "Fil: " + FileBaseName + " lades till ärendet";
                this.sqlGetCaseEvents.Insert();
            }

            // A case device link is inserted only when a device name was found or entered.
            if (txtCaseDeviceName.Text != "")
            {
                this.Session["NewCaseDeviceName"] = txtCaseDeviceName.Text;
                this.sqlCaseDevices.Insert();
            }

            Response.Redirect("NewCaseReceipt.aspx?Id=" + Session["NewCreatedCaseId"]);
        }
    }


    private void AttachFile()
    {
        String fileGuidName = System.Guid.NewGuid().ToString();
        // Inserts the GUID at every dot. For example, "a.pdf" becomes "a.<guid>.pdf". A name
        // without a dot gets the GUID at its end, "a.<guid>".
        String newfileName = System.IO.Path.GetFileName(FileUpload1.FileName);
        newfileName = newfileName.Contains(".") ? newfileName.Replace(".", "."+ fileGuidName + ".") : newfileName + "." + fileGuidName;
        // The name is appended directly, so the upload path must end with a directory separator.
        String path = Util.GetFileUploadPath() + newfileName;
        FileUpload1.SaveAs(path);

        String FileBaseName = FileUpload1.FileName;
        if (FileBaseName.LastIndexOf(".") >= 0)
        {
            FileBaseName = FileBaseName.Substring(0, FileBaseName.LastIndexOf("."));
        }

        // The document id and the GUID inside the stored file name are the same value.
        this.Session["NewDocumentId"] = fileGuidName;
        this.Session["NewDocumentName"] = FileBaseName;
        this.Session["NewDocumentPath"] = newfileName;

        this.sqlDocuments.Insert();

        this.Session["DocLinkDocumentId"] = fileGuidName;
        // The link points at NewCaseUid from Page_Load, which ties the document to this form's
        // case.
        this.Session["DocLinkLinkType"] = "CSE";
        this.Session["DocLinkLinkId"] = this.Session["NewCaseUid"];

        this.sqlDocLinks.Insert();
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        BackToRefferer();
    }

    protected void Panel1_Load(object sender, EventArgs e)
    {
        this.txtCaseName.Focus();
    }

    protected void sqlCase_Inserted(object sender, SqlDataSourceStatusEventArgs e)
    {
        // The insert command's @c_id parameter carries back the id of the new case.
        Session["NewCreatedCaseId"] = e.Command.Parameters["@c_id"].Value;
    }


    protected void cvtxtUserMail_ServerValidate(object source, ServerValidateEventArgs args)
    {
        if (this.chkCaseNotify.Checked)
        {
            args.IsValid = this.txtUserMail.Text != "";
        }
        else
        {
            args.IsValid = true;
        }

        return;
    }


    /// <summary>
    /// Copies the text box into Session just before the device insert runs.
    /// </summary>
    protected void sqlCaseDevices_Inserting(object sender, SqlDataSourceCommandEventArgs e)
    {
        this.Session["NewCaseDeviceName"] = this.txtCaseDeviceName.Text;
    }
}
