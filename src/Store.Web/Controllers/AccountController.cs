using System.Web.Mvc;
using Store.BusinessLogic.Managers;
using Store.Web.Models;

namespace Store.Web.Controllers
{
    /// <summary>
    /// Both services are created per controller instance.
    /// </summary>
    public class AccountController : Controller
    {
        private readonly IMembershipManager membershipService = new AccountMembershipService();
        private readonly IFormsAuthenticationService formsService = new FormsAuthenticationService();

        //
        // GET: /Account/LogOn
        public ActionResult LogOn()
        {
            return View();
        }

        //
        // POST: /Account/LogOn
        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            if (ModelState.IsValid)
            {
                if (membershipService.ValidateUser(model.UserName, model.Password))
                {
                    formsService.SignIn(model.UserName, model.RememberMe);
                    // Only URLs local to this site are followed. Any other or empty return URL
                    // leads to Home.
                    if (Url.IsLocalUrl(returnUrl))
                        return Redirect(returnUrl);

                    return RedirectToAction("Index", "Home");
                }

                // One message covers both a wrong user name and a wrong password.
                ModelState.AddModelError("", "The user name or password provided is incorrect.");
            }

            // An invalid model or a failed log-on redisplays the form with the values entered.
            return View(model);
        }

        //
        // GET: /Account/LogOff
        public ActionResult LogOff()
        {
            formsService.SignOut();

            return RedirectToAction("Index", "Home");
        }

        //
        // GET: /Account/Register
        public ActionResult Register()
        {
            ViewBag.PasswordLength = membershipService.MinPasswordLength;
            return View();
        }

        //
        // POST: /Account/Register
        [HttpPost]
        public ActionResult Register(RegisterModel model)
        {
            if (ModelState.IsValid)
            {
                // The using block disposes the facade even when the redirect below returns early.
                using (var customers = new CustomerMembershipFacade(membershipService))
                {
                    if (customers.Register(model.UserName, model.Password, model.Email, model.Name))
                    {
                        // The customer is saved before sign-in, so it exists once the user is
                        // signed in.
                        customers.Save();
                        formsService.SignIn(model.UserName, false);
                        return RedirectToAction("Index", "Home");
                    }
                }

                // Register reports only true or false, so one message covers both failures.
                ModelState.AddModelError("", "The user name is already taken or the password is too short.");
            }

            // The view needs the minimum password length on every redisplay, not only on the first
            // GET.
            ViewBag.PasswordLength = membershipService.MinPasswordLength;
            return View(model);
        }

        //
        // GET: /Account/ChangePassword
        [Authorize]
        public ActionResult ChangePassword()
        {
            ViewBag.PasswordLength = membershipService.MinPasswordLength;
            return View();
        }

        //
        // POST: /Account/ChangePassword
        [Authorize]
        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel model)
        {
            if (ModelState.IsValid)
            {
                // Authorize guarantees a signed-in user, so User.Identity.Name names the account
                // to change.
                if (membershipService.ChangePassword(User.Identity.Name, model.OldPassword, model.NewPassword))
                    ViewBag.Message = "Your password has been changed.";
                else
                    ModelState.AddModelError("", "The current password is incorrect or the new password is invalid.");
            }

            ViewBag.PasswordLength = membershipService.MinPasswordLength;
            return View(model);
        }
    }
}
