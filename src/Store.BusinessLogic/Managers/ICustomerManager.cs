namespace Store.BusinessLogic.Managers {
    using System.Collections.Generic;
    using Store.BusinessLogic.Model;
    
    /// <summary>
    /// Defines customer management methods.
    /// </summary>
    public interface ICustomerManager  {
        /// <summary>
        /// Lists all existing customers.
        /// </summary>
        /// <returns>List of customers.</returns>
        IEnumerable<Customer> List();

        /// <summary>
        /// Gets a single customer that matches specified primary key.
        /// </summary>
        /// <param name="id">The primary key to match.</param>
        /// <returns>Matching customer, or <c>null</c> if none is found.</returns>
        Customer Get(int id);

        /// <summary>
        /// Gets a single customer that matches specified user name.
        /// </summary>
        /// <param name="userName">The user name to match.</param>
        /// <returns>Matching customer, or <c>null</c> if none is found.</returns>
        Customer Get(string userName);

        /// <summary>
        /// Adds a new customer.
        /// </summary>
        /// <param name="customer">The customer to add.</param>
        void Create(Customer customer);

        /// <summary>
        /// Updates a new customer.
        /// </summary>
        /// <param name="customer">The customer to update.</param>
        void Update(Customer customer);

        /// <summary>
        /// Deletes a single customer.
        /// </summary>
        /// <param name="customer">The customer to delete.</param>
        void Delete(Customer customer);
    }
}
