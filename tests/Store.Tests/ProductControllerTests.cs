/*
 * Tests the product controller's index paging and search and its create, edit and delete actions
 * over seven products of price 20 with 5 units each. They are created in a known order so their
 * keys 1 to 7 follow the list, and Myš is key 3. Counts afterwards come from fresh units of work
 * through CountProducts.
 */
namespace Store.Tests {
    using System.Linq;
    using System.Web.Mvc;
    using Store.BusinessLogic.Managers;
    using Store.BusinessLogic.Model;
    using Store.Web.Controllers;
    using Store.Web.Models;
    using Xunit;

    public class ProductControllerTests : TestDatabase {
        public ProductControllerTests() {
            using (var unit = new StoreUnitOfWork()) {
                foreach (var name in new[] { "Kočka", "Kočkopes", "Myš", "Kočkopes s příznakem", "Kočkopes bez příznaku", "Pes", "Kočkodan" })
                    unit.ProductManager.Create(name, 20, 5);
                unit.Save();
            }
        }

        private static int CountProducts(string query = null) {
            using (var unit = new StoreUnitOfWork())
                return unit.ProductManager.Count(query);
        }

        [DatabaseFact]
        public void IndexShowsOnePageOfTheQuery() {
            using (var controller = new ProductController()) {
                // Five names match Ko; at page size 4 the second page holds only the fifth,
                // Kočkodan.
                var model = (PagedListModel<Product>)((ViewResult)controller.Index("Ko", 2)).Model;
                Assert.Equal(new[] { 2, 2, 4 }, new[] { model.Pager.CurrentPage, model.Pager.PageCount, model.Pager.PageSize });
                Assert.Equal(new[] { "Kočkodan" }, model.Items.Select(p => p.Name));
                Assert.Equal("Ko", controller.ViewData["SearchQuery"]);
            }

            using (var controller = new ProductController()) {
                // A page past the last one shows the last one.
                var model = (PagedListModel<Product>)((ViewResult)controller.Index(null, 9)).Model;
                Assert.Equal(new[] { 2, 2 }, new[] { model.Pager.CurrentPage, model.Pager.PageCount });
                // With no query all seven products give two pages, so page 9 becomes page 2 with
                // products 5 to 7.
                Assert.Equal(new[] { "Kočkopes bez příznaku", "Pes", "Kočkodan" }, model.Items.Select(p => p.Name));
            }
        }

        [DatabaseFact]
        public void CreateNeedsUnitsInStock() {
            using (var controller = new ProductController()) {
                // 0 units in stock marks the field invalid and redisplays the form without storing
                // anything.
                var result = (ViewResult)controller.Create(new Product { Name = "Slon", Price = 123, UnitsInStock = 0 });
                Assert.False(result.ViewData.ModelState.IsValidField("UnitsInStock"));
            }
            Assert.Equal(0, CountProducts("Slon"));

            using (var controller = new ProductController()) {
                // With 12 units the same product is stored and the action redirects to Index.
                var result = (RedirectToRouteResult)controller.Create(new Product { Name = "Slon", Price = 123, UnitsInStock = 12 });
                Assert.Equal("Index", result.RouteValues["action"]);
            }
            Assert.Equal(1, CountProducts("Slon"));
        }

        [DatabaseFact]
        public void EditSavesAValidProductOnly() {
            using (var controller = new ProductController()) {
                Assert.IsType<RedirectToRouteResult>(controller.Edit(new Product { Id = 3, Name = "Slon", Price = 123, UnitsInStock = 12 }));
            }

            using (var controller = new ProductController()) {
                // An empty name is refused; the view gets the stored product, still named Slon
                // from the edit before, not the posted values.
                var result = (ViewResult)controller.Edit(new Product { Id = 3, Name = "", Price = 1, UnitsInStock = 1 });
                Assert.Equal("Slon", ((Product)result.Model).Name);
            }
            Assert.Equal(1, CountProducts("Slon"));
        }

        [DatabaseFact]
        public void DeleteRemovesTheProduct() {
            using (var controller = new ProductController()) {
                Assert.IsType<RedirectToRouteResult>(controller.Delete(new Product { Id = 3 }));
            }
            // Deleting key 3 removes Myš and leaves six products.
            Assert.Equal(6, CountProducts());
            Assert.Equal(0, CountProducts("Myš"));
        }
    }
}
