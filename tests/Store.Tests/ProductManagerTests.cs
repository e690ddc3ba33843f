/*
 * Tests the product manager directly: the two Create overloads, argument checks and Validate, name
 * filtering with Count and List, each sort order, and update and delete by key. Seed creates
 * products whose prices fall and whose stock rises with position, so the results of each sort can
 * be predicted.
 */
namespace Store.Tests {
    using System;
    using System.Linq;
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Xunit;

    public class ProductManagerTests : TestDatabase {
        /// <summary>
        /// Product i of n gets price 10 × (n − i) and i units; for three names that is prices 30,
        /// 20, 10 and stock 0, 1, 2, so the first has no stock, which Create accepts.
        /// </summary>
        private static void Seed(params string[] names) {
            using (var unit = new StoreUnitOfWork()) {
                for (int i = 0; i < names.Length; i++)
                    unit.ProductManager.Create(names[i], 10 * (names.Length - i), (short)i);
                unit.Save();
            }
        }

        [DatabaseFact]
        public void CreateBothWaysThenReadBack() {
            Product first, second;
            using (var unit = new StoreUnitOfWork()) {
                first = unit.ProductManager.Create("Myš", 10, 100);
                // The second overload takes a whole Product; the test relies on both returned
                // objects having their Id after Save.
                second = unit.ProductManager.Create(new Product { Name = "Pes", Price = 2.5m, UnitsInStock = 6 });
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                Assert.Equal("Myš", unit.ProductManager.Get(first.Id).Name);
                var product = unit.ProductManager.Get(second.Id);
                Assert.Equal(new object[] { "Pes", 2.5m, (short)6 }, new object[] { product.Name, product.Price, product.UnitsInStock });
                // A key past the last product gives null, not an exception.
                Assert.Null(unit.ProductManager.Get(second.Id + 1));
            }
        }

        [DatabaseFact]
        public void InvalidProductsAreRefused() {
            using (var unit = new StoreUnitOfWork()) {
                // Cast to the concrete ProductManager, through which Validate is called.
                var manager = (ProductManager)unit.ProductManager;
                Assert.Throws<ArgumentNullException>(() => manager.Create(null));
                Assert.Throws<ArgumentNullException>(() => manager.Create(null, 1, 1));
                // An empty name throws, yet Validate below accepts a name of one space; a negative
                // price or stock is out of range.
                Assert.Throws<ArgumentException>(() => manager.Create("", 1, 1));
                Assert.Throws<ArgumentOutOfRangeException>(() => manager.Create("Pes", -1, 1));
                Assert.Throws<ArgumentOutOfRangeException>(() => manager.Create("Pes", 1, -1));
                Assert.False(manager.Validate(new Product { Name = "Pes", Price = -1 }));
                Assert.True(manager.Validate(new Product { Name = " ", Price = 0 }));
                unit.Save();
                // None of the refused calls stored a product.
                Assert.Equal(0, manager.Count());
            }
        }

        [DatabaseFact]
        public void ListFiltersByNameAndPagesAsCountSays() {
            Seed("Kočka", "Kočkopes", "Myš", "Kočkopes s příznakem", "Pes");
            using (var unit = new StoreUnitOfWork()) {
                // Three of the five names contain Ko; a query of one space counts all five,
                // although only one name contains a space, so a blank query filters nothing.
                Assert.Equal(3, unit.ProductManager.Count("Ko"));
                Assert.Equal(5, unit.ProductManager.Count(" "));
                Assert.Equal(new[] { "Kočka", "Kočkopes" }, unit.ProductManager.List("Ko", ProductSortOrder.Null, 1, 2).Select(p => p.Name));
                Assert.Equal(new[] { "Kočkopes s příznakem" }, unit.ProductManager.List("Ko", ProductSortOrder.Null, 2, 2).Select(p => p.Name));
                // Paging past the end gives an empty list rather than the last page.
                Assert.Empty(unit.ProductManager.List("Ko", ProductSortOrder.Null, 3, 2));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.ProductManager.List(ProductSortOrder.Null, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.ProductManager.List(ProductSortOrder.Null, 1, 0));
            }
        }

        [DatabaseFact]
        public void ListSortsInEachOrder() {
            // Prices fall from 30 to 10 in the order of creation.
            Seed("Myš", "Kočka", "Pes");
            using (var unit = new StoreUnitOfWork()) {
                Func<ProductSortOrder, string[]> names = order => unit.ProductManager.List(order, 1).Select(p => p.Name).ToArray();
                // Null keeps creation order; the price orders follow Seed's prices 30, 20 and 10.
                Assert.Equal(new[] { "Myš", "Kočka", "Pes" }, names(ProductSortOrder.Null));
                Assert.Equal(new[] { "Kočka", "Myš", "Pes" }, names(ProductSortOrder.NameAscending));
                Assert.Equal(new[] { "Pes", "Myš", "Kočka" }, names(ProductSortOrder.NameDescending));
                Assert.Equal(new[] { "Pes", "Kočka", "Myš" }, names(ProductSortOrder.PriceAscending));
                Assert.Equal(new[] { "Myš", "Kočka", "Pes" }, names(ProductSortOrder.PriceDescending));
                // List with no arguments sorts by name ascending.
                Assert.Equal(new[] { "Kočka", "Myš", "Pes" }, unit.ProductManager.List().Select(p => p.Name));
            }
        }

        [DatabaseFact]
        public void UpdateAndDeleteByKey() {
            Seed("Myš", "Pes");
            using (var unit = new StoreUnitOfWork()) {
                // Update gets a detached product carrying key 1 and the new values; Delete takes
                // only the key.
                unit.ProductManager.Update(new Product { Id = 1, Name = "Slon", Price = 123, UnitsInStock = 12 });
                unit.ProductManager.Delete(2);
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                Assert.Equal(new[] { "Slon" }, unit.ProductManager.List().Select(p => p.Name));
                Assert.Equal(123m, unit.ProductManager.Get(1).Price);
                // Negative stock is refused on update as it is on create.
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.ProductManager.Update(new Product { Id = 1, Name = "Slon", UnitsInStock = -1 }));
            }
        }
    }
}
