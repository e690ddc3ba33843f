namespace Store.BusinessLogic.Managers {
    using System;
    using System.Collections.Generic;
    using Store.BusinessLogic.Model;

    /// <summary>
    /// Defines product management methods.
    /// </summary>
    public interface IProductManager : IDisposable {
        /// <summary>
        /// Lists all existing products.
        /// </summary>
        /// <returns>List of products.</returns>
        IEnumerable<Product> List();

        /// <summary>
        /// Lists all existing products with specified sort mode and paging information.
        /// </summary>
        /// <param name="sortBy">Specifies sort order.</param>
        /// <param name="page">Specifies which page to retrieve.</param>
        /// <param name="pageSize">Specifies number of entries per page.</param>
        /// <returns>List of products.</returns>
        IEnumerable<Product> List(ProductSortOrder sortBy, int page, int pageSize = 10);

        /// <summary>
        /// Lists all existing product with specified name filter,
        /// sort mode and paging information.
        /// </summary>
        /// <param name="nameFilter">Names of products returned from query.</param>
        /// <param name="sortBy">Specifies sort order.</param>
        /// <param name="page">Specifies which page to retrieve.</param>
        /// <param name="pageSize">Specifies number of entries per page.</param>
        /// <returns>List of products.</returns>
        IEnumerable<Product> List(string nameFilter, ProductSortOrder sortBy, int page, int pageSize = 10);

        /// <summary>
        /// Returns total number of existing products.
        /// </summary>
        /// <returns>Total number of existing products.</returns>
        int Count();

        /// <summary>
        /// Returns total number of existing products that match specified name filter.
        /// </summary>
        /// <returns>Number of existing products that match specified name filter.</returns>
        int Count(string nameFilter);

        /// <summary>
        /// Gets a single product that matches specified key.
        /// </summary>
        /// <param name="key">The key to match.</param>
        /// <returns>Matching product, or <c>null</c> if none is found.</returns>
        Product Get(int key);

        /// <summary>
        /// Creates a new product.
        /// </summary>
        /// <param name="product">The Product to create.</param>
        /// <returns>The created product.</returns>
        Product Create(Product product);

        /// <summary>
        /// Creates a new product.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="price">The price.</param>
        /// <param name="unitsInStock">The units in stock.</param>
        /// <returns>The created product.</returns>
        Product Create(String name, decimal price, short unitsInStock);

        /// <summary>
        /// Updates an existing product.
        /// </summary>
        /// <param name="product">The Product to update.</param>
        void Update(Product product);

        /// <summary>
        /// Deletes an existing product.
        /// </summary>
        /// <param name="product">The product to delete.</param>
        void Delete(Product product);

        /// <summary>
        /// Deletes an existing product.
        /// </summary>
        /// <param name="key">The key.</param>
        void Delete(int key);
    }
}
