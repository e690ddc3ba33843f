/*
 * Lists, searches, prints and shows products for anyone, restricts create, edit and delete to
 * administrators, and lets signed-in users buy a product as an order. All actions share one unit
 * of work that lives as long as the controller and is disposed with it. Search only redirects its
 * form fields to Index, which counts the matches for the query first and then fetches the page the
 * Pager holds. Each write is a manager call followed by Save, and failures return the form with
 * the error.
 */
using System;
using System.Web.Mvc;

using Store.BusinessLogic.Model;
using Store.BusinessLogic.Managers;
using Store.Web.Models;

namespace Store.Web.Controllers
{
    public class ProductController : Controller
    {
        /// <summary>
        /// Shared by all actions of the controller and released in Dispose.
        /// </summary>
        private readonly IStoreUnitOfWork context = new StoreUnitOfWork();
        const int PageSize = 4;

        public ActionResult Index(string query, int? page)
        {
            // Defaults to page 1 when the request has none.
            int currentPage = page ?? 1;

            ViewBag.SearchQuery = query;

            // Counts with the same query as the list, so the page count matches the filtered
            // results.
            int totalProductsCount = context.ProductManager.Count(query);

            Pager pager = new Pager(totalProductsCount, currentPage, PageSize);

            // Reads the page number and size back from the Pager, so the list query uses the page
            // as the Pager holds it rather than the raw request value; no sort order is applied.
            var vm = new PagedListModel<Product>()
            {
                Pager = pager,
                Items = context.ProductManager.List(query, ProductSortOrder.Null, pager.CurrentPage, pager.PageSize)
            };
            return View(vm);
        }

        //
        // POST: /Product/Search/
        [HttpPost]
        public ActionResult Search(string query,int? page)
        {
            // Turns the POST into a GET on Index with query and page as route values, e.g. query
            // "Pes" and page 2 reach Index as those arguments.
            return RedirectToAction("Index", "Product", new { page = page, query = query });
        }

        public ActionResult Print()
        {
            // Passes the full, unpaged product list.
            return View(context.ProductManager.List());
        }

        //
        // GET: /Product/Details/5    
        public ActionResult Details(int id)
        {
            Product product = context.ProductManager.Get(id);

            return View(product);
        }

        //
        // GET: /Product/Create        
        [Authorize(Roles = "Administrators")]
        public ActionResult Create()
        {
            return View();
        }

        //
        // POST: /Product/Create 
        [Authorize(Roles = "Administrators")]
        [HttpPost]
        public ActionResult Create(Product product)
        {
            try
            {
                // Stock below one is rejected, e.g. 0 adds an error under UnitsInStock; a null
                // product skips this check and goes to Create.
                if (product != null && product.UnitsInStock < 1)
                {
                    ModelState.AddModelError("UnitsInStock", "Number of units must be greater than 0.");

                    return View(product);
                }
                else
                {
                    // Create stages the product and Save commits it; an exception from either
                    // lands in the catch.
                    context.ProductManager.Create(product);
                    context.Save();
                    return RedirectToAction("Index");
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes a form-level error and the posted values are shown
                // again.
                ModelState.AddModelError("", ex.Message);
                return View(product);
            }
        }

        //
        // GET: /Product/Edit/5
        [Authorize(Roles = "Administrators")]
        public ActionResult Edit(int id)
        {
            Product product = context.ProductManager.Get(id);

            return View(product);
        }

        //
        // POST: /Product/Edit/5        
        [Authorize(Roles = "Administrators")]
        [HttpPost]
        public ActionResult Edit(Product productToEdit)
        {
            try
            {
                // On any failure the catch reloads the stored product, so the form shows stored
                // values instead of the posted edits.
                context.ProductManager.Update(productToEdit);
                context.Save();

                return RedirectToAction("Index");
            }
            catch
            {
                Product product = context.ProductManager.Get(productToEdit.Id);

                return View(product);
            }
        }

        //
        // GET: /Product/Delete/5        
        [Authorize(Roles = "Administrators")]
        public ActionResult Delete(int id)
        {
            Product product = context.ProductManager.Get(id);

            return View(product);
        }

        //
        // POST: /Product/Delete/5        
        [Authorize(Roles = "Administrators")]
        [HttpPost]
        public ActionResult Delete(Product product)
        {
            try
            {
                // On invalid input the view gets no model.
                if (!ModelState.IsValid)
                    return View();

                context.ProductManager.Delete(product);
                context.Save();

                return RedirectToAction("Index");
            }
            catch
            {
                // After a failed delete, the stored product is reloaded by Id to show the
                // confirmation page again.
                Product productInDB = context.ProductManager.Get(product.Id);

                return View(productInDB);
            }
        }

        //
        // GET: /Product/Buy/5
        [Authorize]
        public ActionResult Buy(int productId)
        {
            Product product = context.ProductManager.Get(productId);

            // An unknown id goes back to the product list.
            if (product == null)
                return RedirectToAction("Index","Product");

            // Starts the form at a quantity of 1.
            BuyProductModel buyModel = new BuyProductModel()
            {
                Product = product,
                Quantity = 1
            };

            return View(buyModel);
        }

        //
        // POST: /Product/Buy/5    
        [Authorize]
        [HttpPost]
        public ActionResult Buy(BuyProductModel buyModel)
        {
            try
            {
                // An invalid binding redisplays the posted model as it is.
                if (!ModelState.IsValid)
                {
                    return View(buyModel);
                }
                else
                {
                    Customer customer = context.CustomerManager.Get(User.Identity.Name);
                    // Reloads the product by the posted Id, so the order uses the stored product
                    // rather than the posted fields.
                    Product product = context.ProductManager.Get(buyModel.Product.Id);

                    // PlaceOrder returns the new order, whose Id is read after Save to redirect to
                    // Order Details.
                    Order order = context.OrderManager.PlaceOrder(customer, product, buyModel.Quantity);
                    context.Save();

                    return RedirectToAction("Details", "Order", new { id = order.Id });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return View(buyModel);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the unit of work only when called explicitly.
            if (disposing)
                context.Dispose();

            base.Dispose(disposing);
        }
    }   
}
