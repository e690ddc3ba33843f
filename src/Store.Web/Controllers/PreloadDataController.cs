/*
 * Lets administrators seed sample data: the GET shows a form, and the POST creates eight products
 * in one unit of work, then registers two customer accounts through the membership facade. Each
 * batch is committed by its own Save, so a failure during registration leaves the products already
 * saved. Any exception ends in a generic error message on the same view.
 */
using System.Web.Mvc;
using Store.BusinessLogic.Managers;
using Store.Web.Models;


namespace Store.Web.Controllers
{
    [Authorize(Roles = "Administrators")]
    public class PreloadDataController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Index(FormCollection data)
        {
            try
            {
                using (var m = new StoreUnitOfWork())
                {
                    // Each product gets a name and two numbers, passed to Create as given.
                    m.ProductManager.Create("Kočka", 20, 12);
                    m.ProductManager.Create("Kočkopes", 30, 5);
                    m.ProductManager.Create("Myš", 10, 100);
                    m.ProductManager.Create("Veverka", 23, 4);
                    m.ProductManager.Create("Slon", 123, 12);
                    m.ProductManager.Create("Kočkopes s příznakem", 12, 1);
                    m.ProductManager.Create("Kočkopes bez příznaku", 2, 7);
                    m.ProductManager.Create("Pes", 2, 6);

                    m.Save();
                }


                // Runs only after the product batch has been saved and its unit of work disposed.
                using (var c = new CustomerMembershipFacade(new AccountMembershipService()))
                {
                    c.Register("Veverka", "veverka", "veverka@mail.example", "Veverka Zrzavá");
                    c.Register("Slon", "slon", "slon@mail.example", "Slon Africký");

                    c.Save();
                }
                
                ViewBag.Message = "Product were created.";
            }
            catch
            {
                ViewBag.Message = "Error occured.";
            }
            return View();
        }
    }
}
