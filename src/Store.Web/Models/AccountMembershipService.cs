using System.Web.Security;
using Store.BusinessLogic.Managers;

namespace Store.Web.Models
{
    /// <summary>
    /// Membership of users, kept by the configured membership provider.
    /// </summary>
    public class AccountMembershipService : IMembershipManager
    {
        /// <summary>
        /// This is the provider configured for the application, read once per instance.
        /// </summary>
        private readonly MembershipProvider provider = Membership.Provider;

        public int MinPasswordLength
        {
            get { return provider.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return provider.ValidateUser(userName, password);
        }

        public bool UserExists(string userName)
        {
            // Passing false means the lookup doesn't mark the user as online or update their last
            // activity.
            return provider.GetUser(userName, false) != null;
        }

        public bool CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // No password question or answer is set, and the user is approved at once. Every
            // failure status becomes plain false.
            provider.CreateUser(userName, password, email, null, null, true, null, out status);
            return status == MembershipCreateStatus.Success;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return provider.ChangePassword(userName, oldPassword, newPassword);
        }
    }
}
