namespace Store.BusinessLogic.Managers {
    using System;
    using Store.BusinessLogic.Model;

    /// <summary>
    /// Base of the managers: holds the database context they work on.
    /// </summary>
    public abstract class ManagerBase : IDisposable {
        /// <summary>
        /// True only when the context was created here; a context passed in stays owned by the
        /// caller.
        /// </summary>
        private readonly bool isContextPrivate;

        /// <summary>
        /// Initializes a new instance with its own database context.
        /// </summary>
        protected ManagerBase()
            : this(null) {
        }

        /// <summary>
        /// Initializes a new instance sharing the given database context.
        /// </summary>
        /// <param name="context">Database context, or <c>null</c> to create one.</param>
        protected ManagerBase(StoreEntityModelContainer context) {
            this.DatabaseContext = context ?? new StoreEntityModelContainer();
            this.isContextPrivate = (context == null);
        }

        /// <summary>
        /// Gets the database context.
        /// </summary>
        protected StoreEntityModelContainer DatabaseContext { get; private set; }

        /// <summary>
        /// Disposes the database context if it was created by this manager.
        /// </summary>
        public void Dispose() {
            if (this.isContextPrivate)
                this.DatabaseContext.Dispose();
        }
    }
}
