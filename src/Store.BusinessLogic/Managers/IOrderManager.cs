namespace Store.BusinessLogic.Managers {
    using System;
    using System.Collections.Generic;
    using Store.BusinessLogic.Model;
    
    /// <summary>
    /// Defines order managment methods.
    /// </summary>
    public interface IOrderManager : IDisposable {
        /// <summary>
        /// Lists existing orders.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of existing orders.</returns>
        IList<Order> List(int page, int pageSize = 10);

        /// <summary>
        /// Lists orders created by a given customer.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of orders.</returns>
        IList<Order> ListByCustomer(Customer customer, int page, int pageSize = 10);

        /// <summary>
        /// Lists existing unprocessed orders.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of existing unprocessed orders.</returns>
        IList<Order> ListUnprocessed(int page, int pageSize = 10);

        /// <summary>
        /// Counts existing orders.
        /// </summary>
        /// <returns>Total number of existing orders.</returns>
        int Count();

        /// <summary>
        /// Counts existing orders of given customer.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <returns>Total number of existing orders of given customer.</returns>
        int CountByCustomer(Customer customer);

        /// <summary>
        /// Counts existing unprocessed orders.
        /// </summary>
        /// <returns>Total number of existing unprocessed orders.</returns>
        int CountUnprocessed();

        /// <summary>
        /// Gets an order.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>A single order, or <c>null</c> if none is found.</returns>
        Order Get(int key);

        /// <summary>
        /// Creates a new order.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="product">The product.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>Created order.</returns>
        Order PlaceOrder(Customer customer, Product product, short quantity);

        /// <summary>
        /// Cancels an existing order if it is not
        /// already processed.
        /// </summary>
        /// <param name="order">The Order.</param>
        bool CancelOrder(Order order);

        /// <summary>
        /// Marks pending orders as processed and reduces product stock for each one that fits.
        /// </summary>
        void ProcessOrders();
    }
}
