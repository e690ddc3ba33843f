/*
 * Lets signed-in users list, view, place and cancel orders through one unit of work that the
 * controller creates and disposes with itself. Index pages the list and narrows it to the caller's
 * own orders when they are in the Customers role. Details and both Cancel actions use the
 * ownership check to answer not found for other customers' orders. Each write is an order manager
 * call followed by Save, and the PlaceOrder POST re-renders its form through the GET overload so
 * the product list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Store.BusinessLogic.Model;
using Store.BusinessLogic.Managers;
using Store.Web.Models;

namespace Store.Web.Controllers
{
    [Authorize]
    public class OrderController : Controller
    {
        /// <summary>
        /// Orders per page; Index passes it to both the list query and the Pager, so the two agree.
        /// </summary>
        private const int PageSize = 4;

        /// <summary>
        /// Shared by every action of the controller and released in Dispose.
        /// </summary>
        private readonly IStoreUnitOfWork context = new StoreUnitOfWork();

        //
        // GET: /Order/

        public ActionResult Index(int? page)
        {
            // A missing page number means the first page.
            int currentPage = page ?? 1;

            PagedListModel<Order> vm = null;

            //show only orders of current customer
            if (User.IsInRole("Customers"))
            {
                // Looked up by the signed-in user name; the same customer object feeds both the
                // page query and the count.
                var customer = context.CustomerManager.Get(User.Identity.Name);

                vm = new PagedListModel<Order>()
                {
                    Items = context.OrderManager.ListByCustomer(customer,currentPage,PageSize),
                    Pager = new Pager(context.OrderManager.CountByCustomer(customer), currentPage, PageSize)
                };
            }
            else
            {
                // Any caller outside the Customers role sees every order, counted over all orders.
                vm = new PagedListModel<Order>()
                {
                    Items = context.OrderManager.List(currentPage,PageSize),
                    Pager = new Pager(context.OrderManager.Count(), currentPage, PageSize)
                };
            }

            return View(vm);
        }

        public ActionResult Details(int id)
        {
            Order order = context.OrderManager.Get(id);
            // Answers 404 instead of showing an order that belongs to someone else.
            if (IsOrderOfAnotherCustomer(order))
                return HttpNotFound();

            return View(order);
        }

        //
        // GET: /Order/PlaceOrder
        public ActionResult PlaceOrder(int? productId)
        {
            // Falls back to an empty list so the SelectList is never built from null.
            IEnumerable<Product> productList = context.ProductManager.List() ?? new List<Product>();
            // Id is the option value and Name the text; productId preselects an entry, e.g.
            // productId 3 selects the product whose Id is 3.
            ViewBag.Products = new SelectList(productList, "Id", "Name", productId);
            return View();
        }

        //
        // POST: /Order/PlaceOrder
        [HttpPost]
        public ActionResult PlaceOrder(Order order,int productId)
        {
            try
            {
                // Calls the GET overload to rebuild ViewBag.Products; ModelState keeps its errors,
                // so the view shows them.
                if (!ModelState.IsValid)
                    return PlaceOrder(productId);

                // Rejects zero and negative quantities, e.g. a quantity of 0 adds an error under
                // Quantity.
                if (order.Quantity < 1)
                {
                    ModelState.AddModelError("Quantity", "Quantity must be greater than 0.");
                    return PlaceOrder(productId);
                }

                Customer customer = context.CustomerManager.Get(User.Identity.Name);

                Product product = context.ProductManager.Get(productId);

                // PlaceOrder stages the order and Save commits it; an exception from either lands
                // in the catch.
                context.OrderManager.PlaceOrder(customer, product, order.Quantity);
                context.Save();

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                // Any failure is shown as a form-level error carrying the exception message.
                ModelState.AddModelError("", ex.Message);
                return PlaceOrder(productId);
            }
        }

        //
        // GET: /Order/Cancel/5 
        public ActionResult Cancel(int id)
        {
            Order order = context.OrderManager.Get(id);
            if (IsOrderOfAnotherCustomer(order))
                return HttpNotFound();

            return View(order);
        }

        //
        // POST: /Order/Cancel/5

        [HttpPost]
        public ActionResult Cancel(Order order)
        {
            try
            {
                Order storedOrder = context.OrderManager.Get(order.Id);
                if (IsOrderOfAnotherCustomer(storedOrder))
                    return HttpNotFound();

                // A processed order stays, and the view shows the error alongside the stored
                // order.
                if (storedOrder.IsProcessed)
                {
                    ModelState.AddModelError("", "Order was already processed and can't be canceled.");
                    return View(storedOrder);
                }
                else
                {
                    context.OrderManager.CancelOrder(storedOrder);
                    context.Save();
                }

                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex);
                return View();
            }
        }

        // Customers reach their own orders only, as Index lists them.
        private bool IsOrderOfAnotherCustomer(Order order)
        {
            // True only for a non-null order viewed by a Customers member whose name differs from
            // the order's customer; callers outside that role always get false.
            return order != null && User.IsInRole("Customers") && order.Customer.UserName != User.Identity.Name;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the unit of work only on explicit disposal.
            if (disposing)
                context.Dispose();

            base.Dispose(disposing);
        }
    }
}
