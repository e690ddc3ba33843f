using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Objects;
using Store.BusinessLogic.Model;


namespace Store.BusinessLogic.Managers
{
    /// <summary>
    /// Implements interfaces for managing products.
    /// </summary>
    public class ProductManager : ManagerBase, IProductManager
    {
        /// <summary>
        /// Maps each sort order to a function that orders a query; Null orders by key, as Skip
        /// needs ordered input.
        /// </summary>
        private static readonly Dictionary<ProductSortOrder, Func<IQueryable<Product>, IOrderedQueryable<Product>>>
            productSortTranslator = new Dictionary<ProductSortOrder, Func<IQueryable<Product>, IOrderedQueryable<Product>>>
                                        {
                                            { ProductSortOrder.NameAscending, query => query.OrderBy(p => p.Name) },
                                            { ProductSortOrder.NameDescending, query => query.OrderByDescending(p => p.Name) },
                                            { ProductSortOrder.PriceAscending, query => query.OrderBy(p => p.Price) },
                                            { ProductSortOrder.PriceDescending, query => query.OrderByDescending(p => p.Price) },
                                            { ProductSortOrder.Null, query => query.OrderBy(p => p.Id) }
                                        };

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProductManager()
        { }

        /// <summary>
        /// Creates new instance of product manager using existing context.
        /// </summary>
        /// <param name="context"></param>
        public ProductManager(StoreEntityModelContainer context)
            : base(context)
        { }

        /// <summary>
        /// Returns list of product ordered alphabetically by name.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Product> List()
        {
            // ToList runs the query at once, so the result stays usable after the context is
            // disposed.
            return DatabaseContext
                .Products
                .OrderBy(p => p.Name)
                .ToList();
        }

        #region Paged lists
        /// <summary>
        /// Returns specified number of products from the database.
        /// </summary>
        /// <param name="sortBy">Sort order.</param>
        /// <param name="page">Number of page to return.</param>
        /// <param name="pageSize">Page size.</param>
        /// <returns></returns>
        public IEnumerable<Product> List(ProductSortOrder sortBy, int page, int pageSize = 10)
        {
            // A null filter makes CreateQuery return every product.
            return List(null, sortBy, page, pageSize);
        }

        /// <summary>
        /// Returns specified number of products from the database.
        /// </summary>
        /// <param name="nameFilter">Return only products which names contain this string.</param>
        /// <param name="sortBy">Sort order.</param>
        /// <param name="page">Number of page to return.</param>
        /// <param name="pageSize">Page size.</param>
        /// <returns></returns>
        public IEnumerable<Product> List(string nameFilter, ProductSortOrder sortBy, int page, int pageSize = 10)
        {
            // Bad paging arguments fail here, not later when the caller enumerates the result.
            if (page < 1)
                throw new ArgumentOutOfRangeException("page", page, "Page has to be equal to or greater than 1.");
            if (pageSize < 1)
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "Page size has to be equal to or greater than 1.");

            // Ordering is applied before Skip because LINQ to Entities only allows Skip on ordered
            // input.
            var q = productSortTranslator[sortBy](CreateQuery(nameFilter));
            // The query is not run here; it runs when the caller enumerates it, so the context
            // must still be open then. Example: page 3 with pageSize 10 skips 20 products and
            // returns products 21 to 30.
            return q
                .Skip(pageSize*(page - 1))
                .Take(pageSize);
        }
        #endregion

        #region Counts and the name filter
        /// <summary>
        /// Gets number of all products.
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return Count(null);
        }

        /// <summary>
        /// Gets number of products.
        /// </summary>
        /// <param name="nameFilter">Return only products which names contain this string.</param>
        /// <returns></returns>
        public int Count(string nameFilter)
        {
            // This uses the same filter as List, so the count matches the filtered paged results.
            return CreateQuery(nameFilter).Count();
        }

        /// <summary>
        /// Returns ObjectQuery rather than IQueryable so that the Entity SQL overload of Where can
        /// be used.
        /// </summary>
        private ObjectQuery<Product> CreateQuery(string nameFilter)
        {
            ObjectQuery<Product> q = DatabaseContext.Products;
            // A null, empty or whitespace-only filter means no filtering.
            if (!String.IsNullOrWhiteSpace(nameFilter))
            {
                // The filter is passed as a parameter, not placed in the Entity SQL text. The % on
                // each side makes this a "contains" match. A % or _ inside the filter also acts as
                // a LIKE wildcard.
                q = q.Where("it.Name LIKE @likeParam",
                    new ObjectParameter("likeParam", "%" + nameFilter + "%"));
            }
            return q;
        }
        #endregion

        /// <summary>
        /// Finds and returns product with specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Product Get(int key)
        {
            // Returns null when no product has this key.
            return DatabaseContext.Products
                .FirstOrDefault(p => p.Id == key);
        }

        /// <summary>
        /// Adds new product to the database.
        /// </summary>
        /// <param name="product"></param>
        /// <returns>Product with assigned key.</returns>
        /// <exception cref="ArgumentNullException">If product is null or product.Name is null.</exception>
        /// <exception cref="ArgumentException">If product name is empty.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If product price or units in stock are negative.</exception>
        public Product Create(Product product)
        {
            ValidateProduct(product);
            // AddObject only adds the product to the context. No row is written and no key is
            // assigned until the context saves changes.
            DatabaseContext.Products.AddObject(product);
            return product;
        }

        /// <summary>
        /// Adds new product to the database.
        /// </summary>
        /// <param name="name">Product name.</param>
        /// <param name="price">Product price.</param>
        /// <param name="unitsInStock">Units in stock.</param>
        /// <returns>Product with assigned key.</returns>
        /// <exception cref="ArgumentNullException">If product.Name is null.</exception>
        /// <exception cref="ArgumentException">If product name is empty.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If product price or units in stock are negative.</exception>
        public Product Create(string name, decimal price, short unitsInStock)
        {
            // This product goes through the same validation as Create(Product).
            var product = new Product { Name = name, Price = price, UnitsInStock = unitsInStock };
            Create(product);
            return product;
        }

        /// <summary>
        /// Updates database contents to corrensponds to the specified product.
        /// </summary>
        /// <param name="product">Product to save.</param>
        public void Update(Product product)
        {
            ValidateProduct(product);

            Get(product.Id);
            // ApplyCurrentValues copies the values onto the tracked entity with the same key. The
            // Get above loads that entity into the context first.
            DatabaseContext.Products.ApplyCurrentValues(product);
        }

        /// <summary>
        /// Deletes product with specified key from the database.
        /// </summary>
        /// <param name="key"></param>
        public void Delete(int key)
        {
            var entity = Get(key);
            // This only marks the entity as deleted. The row is removed when the context saves
            // changes.
            DatabaseContext.Products.DeleteObject(entity);
        }

        public void Delete(Product product)
        {
            if (product == null)
                throw new ArgumentNullException("product");

            Delete(product.Id);
        }

        /// <summary>
        /// Checks whether the specified product contains valid data.
        /// </summary>
        /// <param name="product">Product to check.</param>
        /// <returns>True if the product contains valid date, false if not.</returns>
        public bool Validate(Product product)
        {
            // Any validation exception becomes false, so callers can check a product without
            // catching exceptions.
            try
            {
                ValidateProduct(product);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void ValidateProduct(Product product)
        {
            if (product == null)
                throw new ArgumentNullException("product");
            // A null name throws ArgumentNullException and an empty name throws ArgumentException,
            // as documented on Create. A name made only of whitespace passes.
            if (product.Name == null)
                throw new ArgumentNullException("product.Name");
            if (String.IsNullOrEmpty(product.Name))
                throw new ArgumentException("Product name can't be empty.", "product.Name");
            if (product.Price < 0)
                throw new ArgumentOutOfRangeException("product.Price", product.Price,
                                                                  "Price must be nonnegative number.");
            if (product.UnitsInStock < 0)
                throw new ArgumentOutOfRangeException("product.UnitsInStock", product.UnitsInStock,
                                                                 "Units in stock must be nonnegative number.");
        }
    }
}
