using System;
using System.Web.Security;
using Store.BusinessLogic.Managers;
using Store.BusinessLogic.Model;

namespace Store.Web.Models
{
    /// <summary>
    /// Registers customers: a membership user in role Customers and its customer record.
    /// </summary>
    public class CustomerMembershipFacade : IDisposable
    {
        private readonly IMembershipManager membership;
        private readonly IStoreUnitOfWork context = new StoreUnitOfWork();

        public CustomerMembershipFacade(IMembershipManager membership)
        {
            this.membership = membership;
        }

        /// <summary>
        /// Creates the user and the customer; the customer is stored by <see cref="Save"/>.
        /// </summary>
        /// <returns><c>true</c> if the user was created, otherwise <c>false</c>.</returns>
        public bool Register(string userName, string password, string email, string name)
        {
            if (!membership.CreateUser(userName, password, email))
                return false;

            Roles.AddUserToRole(userName, "Customers");
            context.CustomerManager.Create(new Customer { UserName = userName, Name = name });
            return true;
        }

        public void Save()
        {
            context.Save();
        }

        public void Dispose()
        {
            context.Dispose();
        }
    }
}
