<%@ Application Language="C#" %>
<script runat="server">
    // Sets what every page reads from the session: the language, the signed-in user and its login name.
    void Session_Start(object sender, EventArgs e)
    {
        Session["DuoSTATIONLangID"] = System.Configuration.ConfigurationManager.AppSettings["DefaultLangID"];
        Session["UserInfo"] = new dsUser(User.Identity.Name);
        Session["UserLoginName"] = User.Identity.Name;
    }
</script>
