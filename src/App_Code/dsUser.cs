using System;
using System.Data;

/// <summary>
/// The signed-in user and the roles stored for the user in table Users.
/// </summary>
public class dsUser
{
    public String UserLoginName;
    public bool UserHandler;
    public bool UserDecisionMaker;
    public bool UserAdministrator;

    public dsUser(String LoginName)
    {
        UserLoginName = LoginName;

        DataTable dt = Util.GetTable("SELECT * FROM Users WHERE UserLoginName = @p0", LoginName);
        if (dt.Rows.Count > 0)
        {
            UserHandler = (bool)dt.Rows[0]["UserHandler"];
            UserDecisionMaker = (bool)dt.Rows[0]["UserDecisionMaker"];
            UserAdministrator = (bool)dt.Rows[0]["UserAdministrator"];
        }
    }
}
