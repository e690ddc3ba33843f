namespace Store.BusinessLogic.Managers {
    /// <summary>
    /// Represents product sort ordering.
    /// </summary>
    public enum ProductSortOrder {
        /// <summary>
        /// Callers choose one of these values to sort product lists by name or price.
        /// </summary>
        NameAscending,
        NameDescending,
        PriceAscending,
        PriceDescending,

        /// <summary>
        /// No sort chosen: products come in the order of their keys.
        /// </summary>
        Null
    }
}
