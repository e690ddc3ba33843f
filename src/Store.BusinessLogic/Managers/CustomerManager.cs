namespace Store.BusinessLogic.Managers {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Store.BusinessLogic.Model;

    /// <summary>
    /// Implements methods for managing customers.
    /// </summary>
    public class CustomerManager : ManagerBase, ICustomerManager {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerManager" /> class.
        /// </summary>
        public CustomerManager() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerManager" /> class.
        /// </summary>
        /// <param name="context">Database context.</param>
        public CustomerManager(StoreEntityModelContainer context)
            : base(context) {
        }

        /// <summary>
        /// Lists all existing customers ordered by user name.
        /// </summary>
        /// <returns>List of customers.</returns>
        public IEnumerable<Customer> List() {
            return this.DatabaseContext.Customers.OrderBy(c => c.UserName).ToList();
        }

        /// <summary>
        /// Gets a single customer that matches specified primary key.
        /// </summary>
        /// <param name="id">The primary key to match.</param>
        /// <returns>Matching customer, or <c>null</c> if none is found.</returns>
        public Customer Get(int id) {
            return this.DatabaseContext.Customers.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Gets a single customer that matches specified user name.
        /// </summary>
        /// <param name="userName">The user name to match.</param>
        /// <returns>Matching customer, or <c>null</c> if none is found.</returns>
        public Customer Get(string userName) {
            return this.DatabaseContext.Customers.FirstOrDefault(c => c.UserName == userName);
        }

        /// <summary>
        /// Adds a new customer; it reaches the database when changes are saved.
        /// </summary>
        /// <param name="customer">The customer to add.</param>
        public void Create(Customer customer) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            this.DatabaseContext.Customers.AddObject(customer);
        }

        /// <summary>
        /// Updates an existing customer.
        /// </summary>
        /// <param name="customer">The customer to update.</param>
        public void Update(Customer customer) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            // Loads the stored customer so that ApplyCurrentValues finds it in the context.
            this.Get(customer.Id);
            this.DatabaseContext.Customers.ApplyCurrentValues(customer);
        }

        /// <summary>
        /// Deletes a single customer.
        /// </summary>
        /// <param name="customer">The customer to delete.</param>
        public void Delete(Customer customer) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            this.DatabaseContext.Customers.DeleteObject(this.Get(customer.Id));
        }
    }
}
