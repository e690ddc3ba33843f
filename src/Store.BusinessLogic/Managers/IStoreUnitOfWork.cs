namespace Store.BusinessLogic.Managers {
    using System;

    /// <summary>
    /// Unit of work for Store aplication.
    /// </summary>
    public interface IStoreUnitOfWork : IDisposable {
        /// <summary>
        /// Gets product manager.
        /// </summary>
        /// <value>Product manager.</value>
        IProductManager ProductManager {
            // Managers from one unit of work are meant to share the database context that Save
            // commits.
            get;
        }

        /// <summary>
        /// Gets order manager.
        /// </summary>
        /// <value>Order manager.</value>
        IOrderManager OrderManager {
            get;
        }

        /// <summary>
        /// Gets customer manager.
        /// </summary>
        /// <value>Customer manager.</value>
        ICustomerManager CustomerManager {
            get;
        }

        /// <summary>
        /// Saves changes to the database.
        /// </summary>
        void Save();
    }
}
