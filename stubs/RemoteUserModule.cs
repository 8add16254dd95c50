// Stand-in for Windows sign-in: nginx checks the name and password (basic auth against
// users.htpasswd) and passes the name as REMOTE_USER; this module makes that name the request's user.
using System;
using System.Security.Principal;
using System.Web;

public class RemoteUserModule : IHttpModule
{
    public void Init(HttpApplication app)
    {
        app.AuthenticateRequest += delegate(object sender, EventArgs e)
        {
            string name = app.Request.ServerVariables["REMOTE_USER"];
            if (!String.IsNullOrEmpty(name))
            {
                app.Context.User = new GenericPrincipal(new GenericIdentity(name, "Basic"), new string[0]);
            }
        };
    }

    public void Dispose()
    {
    }
}
