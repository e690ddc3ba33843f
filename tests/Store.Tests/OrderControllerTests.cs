/*
 * Drives the order and product controllers against the preloaded store, with each request made as
 * a named user through Request and orders placed directly by Place. The tests count on order keys
 * 1, 2, 3… following the order of placing, and check what each user may list, view, buy or cancel.
 */
namespace Store.Tests {
    using System.Linq;
    using System.Web.Mvc;
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Store.Web.Controllers;
    using Store.Web.Models;
    using Xunit;

    public class OrderControllerTests : TestDatabase {
        public OrderControllerTests() {
            Preload();
        }

        /// <summary>
        /// Places one order of each given customer, in turn; returns their keys.
        /// </summary>
        private static int[] Place(params string[] userNames) {
            using (var unit = new StoreUnitOfWork()) {
                // ToList places every order here, before Save; a lazy Select would run only while
                // the keys are read below, after Save, and those orders would not be stored.
                var orders = userNames.Select(name => unit.OrderManager.PlaceOrder(unit.CustomerManager.Get(name), unit.ProductManager.Get(1), 1)).ToList();
                unit.Save();
                return orders.Select(o => o.Id).ToArray();
            }
        }

        private static int CountOrders() {
            using (var unit = new StoreUnitOfWork())
                return unit.OrderManager.Count();
        }

        [DatabaseFact]
        public void BuyPlacesAnOrderOfTheCustomer() {
            using (var controller = Request(new ProductController(), "Slon")) {
                var result = (RedirectToRouteResult)controller.Buy(new BuyProductModel { Product = new Product { Id = 5 }, Quantity = 2 });
                // Buy answers with a redirect to the Details page of the new order, whose key is
                // in the route value id.
                Assert.Equal(new object[] { "Order", "Details" }, new[] { result.RouteValues["controller"], result.RouteValues["action"] });
                using (var unit = new StoreUnitOfWork()) {
                    var order = unit.OrderManager.Get((int)result.RouteValues["id"]);
                    // The test expects product 5 of the preloaded data to be named Slon.
                    Assert.Equal(new object[] { "Slon", "Slon", (short)2 }, new object[] { order.Customer.UserName, order.Product.Name, order.Quantity });
                }
            }
        }

        [DatabaseFact]
        public void CustomersSeeTheirOwnOrdersOnly() {
            // Gives orders 1 to 7: Slon owns 1, 3, 4, 5 and 6, Veverka owns 2 and 7.
            Place("Slon", "Veverka", "Slon", "Slon", "Slon", "Slon", "Veverka");
            using (var controller = Request(new OrderController(), "Slon")) {
                var model = (PagedListModel<Order>)((ViewResult)controller.Index(2)).Model;
                // Slon's five orders at four a page: page 1 holds 1, 3, 4 and 5, page 2 only 6, so
                // there are two pages.
                Assert.Equal(new[] { 6 }, model.Items.Select(o => o.Id));
                Assert.Equal(new[] { 2, 2 }, new[] { model.Pager.CurrentPage, model.Pager.PageCount });
                Assert.Equal(1, ((Order)((ViewResult)controller.Details(1)).Model).Id);
            }
            // Veverka asking for Slon's order 1 gets not found rather than the order.
            using (var controller = Request(new OrderController(), "Veverka"))
                Assert.IsType<HttpNotFoundResult>(controller.Details(1));

            // Pes is no customer, so sees every order.
            using (var controller = Request(new OrderController(), "Pes")) {
                var model = (PagedListModel<Order>)((ViewResult)controller.Index(null)).Model;
                // All seven orders at four a page make two pages; giving no page shows the first.
                Assert.Equal(new[] { 1, 2, 3, 4 }, model.Items.Select(o => o.Id));
                Assert.Equal(2, model.Pager.PageCount);
            }
        }

        [DatabaseFact]
        public void PlaceOrderNeedsAQuantity() {
            using (var controller = Request(new OrderController(), "Slon")) {
                // A quantity of 0 sends back the view with an error on Quantity, and no order is
                // stored.
                var result = (ViewResult)controller.PlaceOrder(new Order { Quantity = 0 }, 1);
                Assert.False(result.ViewData.ModelState.IsValidField("Quantity"));
            }
            Assert.Equal(0, CountOrders());
        }

        [DatabaseFact]
        public void CancelRemovesUnprocessedOrdersOnly() {
            // Placed and then processed before the second order exists, so only this first order
            // is processed.
            int processed = Place("Slon")[0];
            using (var unit = new StoreUnitOfWork()) {
                unit.OrderManager.ProcessOrders();
                unit.Save();
            }
            int unprocessed = Place("Slon")[0];

            // The result is not checked here; the final list shows that this processed order
            // survives.
            using (var controller = Request(new OrderController(), "Slon"))
                controller.Cancel(new Order { Id = processed });
            using (var controller = Request(new OrderController(), "Veverka"))
                Assert.IsType<HttpNotFoundResult>(controller.Cancel(new Order { Id = unprocessed }));
            using (var controller = Request(new OrderController(), "Slon"))
                Assert.IsType<RedirectToRouteResult>(controller.Cancel(new Order { Id = unprocessed }));

            using (var unit = new StoreUnitOfWork())
                Assert.Equal(new[] { processed }, unit.OrderManager.List(1).Select(o => o.Id));
        }
    }
}
