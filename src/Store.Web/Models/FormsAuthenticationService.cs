using System.Web.Security;

namespace Store.Web.Models
{
    /// <summary>
    /// Signs users in and out with the forms authentication cookie.
    /// </summary>
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }
}
