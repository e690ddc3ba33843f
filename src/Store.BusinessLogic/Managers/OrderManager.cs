namespace Store.BusinessLogic.Managers {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Store.BusinessLogic.Model;

    /// <summary>
    /// Implements methods for managing orders.
    /// </summary>
    public class OrderManager : ManagerBase, IOrderManager {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderManager" /> class.
        /// </summary>
        public OrderManager()
            : this(null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderManager" /> class.
        /// </summary>
        /// <param name="container">Database context.</param>
        public OrderManager(StoreEntityModelContainer container)
            : base(container) {
             
        }

        /// <summary>
        /// Lists existing orders.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of existing orders.</returns>
        public IList<Order> List(int page, int pageSize = 10) {
            // Pages are numbered from 1, so page 1 skips nothing; a zero or negative page would
            // make the skip count negative.
            if (page < 1)
                throw new ArgumentOutOfRangeException("page", page, "Page has to be equal to or greater than 1.");

            if (pageSize < 1)
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "Page size has to be equal to or greater than 1.");

            // Skip and Take need a stable ordering in LINQ to Entities, so orders are sorted by
            // Id. With pageSize 10, page 3 skips 20 rows and returns rows 21 to 30; past the last
            // page the list is empty.
            return this.DatabaseContext.Orders.OrderBy(o => o.Id).Skip(pageSize * (page - 1)).Take(pageSize).ToList();
        }

        /// <summary>
        /// Lists existing unprocessed orders.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of existing unprocessed orders.</returns>
        public IList<Order> ListUnprocessed(int page, int pageSize = 10) {
            if (page < 1)
                throw new ArgumentOutOfRangeException("page", page, "Page has to be equal to or greater than 1.");

            if (pageSize < 1)
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "Page size has to be equal to or greater than 1.");

            // Only orders not yet processed are paged, in the same Id order as List, so page
            // counts match CountUnprocessed.
            return this
                .DatabaseContext
                .Orders
                .Where(o => o.IsProcessed == false)
                .OrderBy(o => o.Id)
                .Skip(pageSize * (page - 1))
                .Take(pageSize)
                .ToList();
        }

        /// <summary>
        /// Lists orders created by a given customer.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>List of orders.</returns>
        public IList<Order> ListByCustomer(Customer customer, int page, int pageSize = 10) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            if (page < 1)
                throw new ArgumentOutOfRangeException("page", page, "Page has to be equal to or greater than 1.");

            if (pageSize < 1)
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "Page size has to be equal to or greater than 1.");

            // Matches on the customer's Id rather than the object, so a detached or different
            // instance of the same customer still finds its orders.
            return this
                .DatabaseContext
                .Orders
                .Where(o => o.Customer.Id == customer.Id)
                .OrderBy(o => o.Id)
                .Skip(pageSize * (page - 1))
                .Take(pageSize)
                .ToList();
        }

        /// <summary>
        /// Counts existing orders.
        /// </summary>
        /// <returns>Total number of existing orders.</returns>
        public int Count() {
            return this.DatabaseContext.Orders.Count();
        }

        /// <summary>
        /// Counts existing unprocessed orders.
        /// </summary>
        /// <returns>Total number of existing unprocessed orders.</returns>
        public int CountUnprocessed() {
            // Uses the same filter as ListUnprocessed so the total agrees with the pages it
            // returns.
            return this.DatabaseContext.Orders.Count(o => !o.IsProcessed);
        }

        /// <summary>
        /// Counts existing orders of given customer.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <returns>Total number of existing orders of given customer.</returns>
        public int CountByCustomer(Customer customer) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            return this.DatabaseContext.Orders.Count(o => o.Customer.Id == customer.Id);
        }

        /// <summary>
        /// Creates a new order.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="product">The product.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>Created order.</returns>
        public Order PlaceOrder(Customer customer, Product product, short quantity) {
            if (customer == null)
                throw new ArgumentNullException("customer");

            if (product == null)
                throw new ArgumentNullException("product");

            if (quantity < 1)
                throw new ArgumentOutOfRangeException("quantity", quantity, "Quantity has to be greater than zero.");

            // The order starts unprocessed, and stock is not checked or reduced here; that happens
            // only in ProcessOrders.
            Order order = new Order() {
                Customer = customer,
                Product = product,
                Quantity = quantity,
                DateCreated = DateTime.Now
            };

            // The order is only added to the context; it reaches the database when changes are
            // saved.
            this.DatabaseContext.Orders.AddObject(order);
            return order;
        }

        /// <summary>
        /// Gets an order.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>A single order, or <c>null</c> if none is found.</returns>
        public Order Get(int key) {
            return this.DatabaseContext.Orders.FirstOrDefault(o => o.Id == key);
        }

        /// <summary>
        /// Cancels an unprocessed order.
        /// Processed orders cannot be cancelled.
        /// </summary>
        /// <param name="order">The order.</param>
        public bool CancelOrder(Order order) {
            if (order == null)
                throw new ArgumentNullException("order");

            // Re-reads the order from the database so the processed flag is current and not the
            // caller's copy.
            Order o = this.Get(order.Id);
            // Only unprocessed orders are removed; for a processed or missing order nothing changes
            // and false is returned.
            if (o != null && !o.IsProcessed) {
                this.DatabaseContext.Orders.DeleteObject(o);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Processes every pending order, taking its quantity from the product's stock when enough
        /// units remain.
        /// </summary>
        public void ProcessOrders() {
            IQueryable<Order> unprocessedOrders = this.DatabaseContext.Orders.Where(o => o.IsProcessed == false);
            // Orders are visited one by one, so stock taken by an earlier order can leave too few
            // units for a later one.
            foreach(Order o in unprocessedOrders) {
                // An order with too little stock stays unprocessed and is tried again on the next
                // call.
                if (o.Product.UnitsInStock >= o.Quantity) {
                    o.Product.UnitsInStock -= o.Quantity;
                    o.IsProcessed = true;
                }
            }
        }

        /// <summary>
        /// Validates an order.
        /// </summary>
        /// <param name="order">The order to validate.</param>
        private void ValidateOrder(Order order) {
            // Holds the same quantity rule as PlaceOrder.
            if (order.Quantity < 1)
                throw new ArgumentOutOfRangeException("order.Quantity", "Order quantity must be greater than zero.");
        }
    }
}
