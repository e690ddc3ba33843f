namespace Store.BusinessLogic.Model {
    using System;
    using System.Data.Entity.Core.Objects;

    /// <summary>
    /// A product offered by the store.
    /// </summary>
    public class Product {
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual decimal Price { get; set; }
        public virtual short UnitsInStock { get; set; }
    }

    /// <summary>
    /// A customer, bound to a membership user by user name.
    /// </summary>
    public class Customer {
        public virtual int Id { get; set; }
        public virtual string UserName { get; set; }
        public virtual string Name { get; set; }
    }

    /// <summary>
    /// An order of one product by one customer.
    /// </summary>
    public class Order {
        public virtual int Id { get; set; }
        public virtual short Quantity { get; set; }
        public virtual DateTime DateCreated { get; set; }
        public virtual bool IsProcessed { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Product Product { get; set; }
    }

    /// <summary>
    /// Database context of StoreEntityModel.edmx, using the connection string of the same name.
    /// </summary>
    public class StoreEntityModelContainer : ObjectContext {
        public StoreEntityModelContainer()
            : base("name=StoreEntityModelContainer", "StoreEntityModelContainer") {
            this.ContextOptions.LazyLoadingEnabled = true;
            this.Products = this.CreateObjectSet<Product>("Products");
            this.Orders = this.CreateObjectSet<Order>("Orders");
            this.Customers = this.CreateObjectSet<Customer>("Customers");
        }

        public ObjectSet<Product> Products { get; private set; }
        public ObjectSet<Order> Orders { get; private set; }
        public ObjectSet<Customer> Customers { get; private set; }
    }
}
