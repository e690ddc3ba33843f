/*
 * Tests the order manager against two customers and two products set up before each test. Orders
 * come from Place, which alternates customers and always orders the product Slon with its 12
 * units. Later units of work read back keys, counts, pages and stock, and the expected keys 1, 2,
 * 3… follow the order of placing.
 */
namespace Store.Tests {
    using System;
    using System.Linq;
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Xunit;

    public class OrderManagerTests : TestDatabase {
        /// <summary>
        /// Two customers and two products: Myš with 100 units, Slon with 12.
        /// </summary>
        public OrderManagerTests() {
            using (var unit = new StoreUnitOfWork()) {
                unit.CustomerManager.Create(new Customer { UserName = "Veverka", Name = "Veverka Zrzavá" });
                unit.CustomerManager.Create(new Customer { UserName = "Slon", Name = "Slon Africký" });
                unit.ProductManager.Create("Myš", 10, 100);
                unit.ProductManager.Create("Slon", 123, 12);
                unit.Save();
            }
        }

        /// <summary>
        /// Even positions go to Veverka and odd ones to Slon, each an order of product 2 in the
        /// given quantity; ToArray places them all before Save.
        /// </summary>
        private static Order[] Place(params short[] slonQuantities) {
            using (var unit = new StoreUnitOfWork()) {
                var orders = slonQuantities.Select((quantity, i) => unit.OrderManager.PlaceOrder(
                    unit.CustomerManager.Get(i % 2 == 0 ? "Veverka" : "Slon"), unit.ProductManager.Get(2), quantity)).ToArray();
                unit.Save();
                return orders;
            }
        }

        [DatabaseFact]
        public void PlacedOrderIsListedAndCounted() {
            // One order of 3 by Veverka, left unprocessed.
            var placed = Place(3).Single();
            using (var unit = new StoreUnitOfWork()) {
                var order = unit.OrderManager.List(1).Single();
                Assert.Equal(placed.Id, order.Id);
                Assert.Equal(new object[] { "Veverka", "Slon", (short)3, false }, new object[] { order.Customer.UserName, order.Product.Name, order.Quantity, order.IsProcessed });
                Assert.Equal(1, unit.OrderManager.Count());
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.PlaceOrder(order.Customer, order.Product, 0));
            }
        }

        [DatabaseFact]
        public void OrdersAreListedAndCountedByCustomer() {
            // Orders 1, 3 and 5 go to Veverka, 2 and 4 to Slon.
            Place(1, 1, 1, 1, 1);
            using (var unit = new StoreUnitOfWork()) {
                var veverka = unit.CustomerManager.Get("Veverka");
                // Slon is a new object holding only the key, so counting and listing by customer
                // go by Id.
                var slon = new Customer { Id = unit.CustomerManager.Get("Slon").Id };
                Assert.Equal(3, unit.OrderManager.CountByCustomer(veverka));
                Assert.Equal(2, unit.OrderManager.CountByCustomer(slon));
                Assert.Equal(new[] { 1, 3 }, unit.OrderManager.ListByCustomer(veverka, 1, 2).Select(o => o.Id));
                // Page 2 of size 2 keeps only Veverka's third order, 5.
                Assert.Equal(new[] { 5 }, unit.OrderManager.ListByCustomer(veverka, 2, 2).Select(o => o.Id));
                Assert.Equal(new[] { 2, 4 }, unit.OrderManager.ListByCustomer(slon, 1).Select(o => o.Id));
                // List pages over all five orders: page 2 of size 2 is 3 and 4.
                Assert.Equal(new[] { 3, 4 }, unit.OrderManager.List(2, 2).Select(o => o.Id));
            }
        }

        [DatabaseFact]
        public void ProcessOrdersTakesStockWhileItLasts() {
            // Product 2 starts with 12 units; orders 1, 2 and 3 want 5, 10 and 2.
            Place(5, 10, 2);
            using (var unit = new StoreUnitOfWork()) {
                // Trace: order 1 takes 5, leaving 7; order 2 wants 10 and stays unprocessed; order
                // 3 still takes 2, leaving 5, so processing goes on past an order that does not
                // fit.
                unit.OrderManager.ProcessOrders();
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                Assert.Equal(5, unit.ProductManager.Get(2).UnitsInStock);
                Assert.Equal(new[] { 2 }, unit.OrderManager.ListUnprocessed(1).Select(o => o.Id));
                Assert.Equal(1, unit.OrderManager.CountUnprocessed());
                // One unprocessed order at one a page leaves page 2 empty.
                Assert.Empty(unit.OrderManager.ListUnprocessed(2, 1));
            }
        }

        [DatabaseFact]
        public void OnlyUnprocessedOrdersAreCancelled() {
            // Order 1 wants 20 of the 12 units and stays unprocessed; order 2 wants 1 and is
            // processed.
            var orders = Place(20, 1);
            using (var unit = new StoreUnitOfWork()) {
                unit.OrderManager.ProcessOrders();
                unit.Save();
            }

            using (var unit = new StoreUnitOfWork()) {
                // Both orders come from another unit of work.
                Assert.True(unit.OrderManager.CancelOrder(orders[0]));
                // CancelOrder reports with false that a processed order was left in place.
                Assert.False(unit.OrderManager.CancelOrder(orders[1]));
                unit.Save();
                Assert.Equal(new[] { orders[1].Id }, unit.OrderManager.List(1).Select(o => o.Id));
                Assert.Throws<ArgumentNullException>(() => unit.OrderManager.CancelOrder(null));
            }
        }

        [DatabaseFact]
        public void BadPagingArgumentsAreRefused() {
            using (var unit = new StoreUnitOfWork()) {
                var customer = unit.CustomerManager.Get("Slon");
                // Page numbers and page sizes below 1 are refused, and so is a null customer.
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.List(0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.List(1, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.ListUnprocessed(0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.ListUnprocessed(1, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.ListByCustomer(customer, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => unit.OrderManager.ListByCustomer(customer, 1, 0));
                Assert.Throws<ArgumentNullException>(() => unit.OrderManager.ListByCustomer(null, 1));
                Assert.Throws<ArgumentNullException>(() => unit.OrderManager.CountByCustomer(null));
            }
        }
    }
}
