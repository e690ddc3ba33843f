using System;
using Store.BusinessLogic.Model;


namespace Store.BusinessLogic.Managers
{
    /// <summary>
    /// Implements interface for managing Unit of work.
    /// </summary>
    public class StoreUnitOfWork : IStoreUnitOfWork
    {
        /// <summary>
        /// All managers created by this unit of work share this context, so Save commits their
        /// changes together.
        /// </summary>
        private readonly StoreEntityModelContainer context;
        /// <summary>
        /// True only when the context was created here. A context passed in stays owned by the
        /// caller and is never disposed here.
        /// </summary>
        private readonly bool isContextPrivate;
        private bool disposed = false;

        private IProductManager productManager;
        private IOrderManager orderManager;
        private ICustomerManager customerManager;

        /// <summary>
        /// Creates instance of manager for products.
        /// </summary>
        public IProductManager ProductManager
        {
            // The manager is created on first use and then reused for this unit of work.
            get { return productManager ?? (productManager = new ProductManager(context)); }
        }

        /// <summary>
        /// Creates instance of manager for orders.
        /// </summary>
        public IOrderManager OrderManager
        {
            get { return orderManager ?? (orderManager = new OrderManager(context)); }
        }

        /// <summary>
        /// Creates instance of manager for customers.
        /// </summary>
        public ICustomerManager CustomerManager
        {
            get { return customerManager ?? (customerManager = new CustomerManager(context)); }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public StoreUnitOfWork() : this(null)
        { }

        /// <summary>
        /// New instance will use stored entity model container.
        /// </summary>
        /// <param name="existingContext"></param>
        public StoreUnitOfWork(StoreEntityModelContainer existingContext)
        {
            context = existingContext ?? new StoreEntityModelContainer();
            isContextPrivate = (existingContext == null);
        }

        /// <summary>
        /// The finalizer passes false, so it never touches the context, which may already have been
        /// finalized.
        /// </summary>
        ~StoreUnitOfWork()
        {
            Dispose(false);
        }

        /// <summary>
        /// Saves changes made in all managers to the database.
        /// </summary>
        public void Save()
        {
            context.SaveChanges();
        }

        /// <summary>
        /// Disposes unit of work and frees all managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (isContextPrivate && context != null)
                    {
                        context.Dispose();
                    }
                }
            }
            disposed = true;
        }
    }
}
