/*
 * Declares signing a user in, optionally with a persistent cookie, and out.
 */
namespace Store.Web.Models
{
    using System.Web;
    using System.Web.Security;

    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }

}
