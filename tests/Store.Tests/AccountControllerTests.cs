namespace Store.Tests {
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Security;
    using Store.BusinessLogic.Managers;
    using Store.Web.Controllers;
    using Store.Web.Models;
    using Xunit;

    public class AccountControllerTests : TestDatabase {
        [DatabaseFact]
        public void PreloadMakesProductsAndCustomersWhoCanLogOn() {
            Preload();
            using (var unit = new StoreUnitOfWork()) {
                // Eight is the number of products PreloadDataController creates, so the two must
                // change together.
                Assert.Equal(8, unit.ProductManager.Count());
                Assert.Equal("Slon Africký", unit.CustomerManager.Get("Slon").Name);
            }
            var membership = new AccountMembershipService();
            Assert.True(membership.ValidateUser("Veverka", "veverka"));
            Assert.True(membership.ValidateUser("Slon", "slon"));
            Assert.True(Roles.IsUserInRole("Veverka", "Customers"));
        }

        [DatabaseFact]
        public void LogOnChecksThePassword() {
            Preload();
            using (var controller = Request(new AccountController())) {
                // Slon logs on with Veverka's password. Another user's valid password is refused,
                // and no auth cookie is set.
                var result = (ViewResult)controller.LogOn(new LogOnModel { UserName = "Slon", Password = "veverka" }, "/Order");
                Assert.False(result.ViewData.ModelState.IsValid);
                Assert.DoesNotContain(FormsAuthentication.FormsCookieName, HttpContext.Current.Response.Cookies.AllKeys);
            }

            using (var controller = Request(new AccountController())) {
                // On success, the returnUrl is followed and the cookie names the user.
                Assert.Equal("/Order", ((RedirectResult)controller.LogOn(new LogOnModel { UserName = "Slon", Password = "slon" }, "/Order")).Url);
                Assert.Equal("Slon", FormsAuthentication.Decrypt(HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value).Name);
            }
        }

        [DatabaseFact]
        public void RegisterMakesASignedInCustomer() {
            var model = new RegisterModel { UserName = "Pes", Name = "Pes Hlídací", Email = "pes@mail.example", Password = "haf" };
            // "haf" is below the provider's minimum length and "hafhaf" meets it, so changing the
            // minimum breaks these steps.
            Assert.IsType<ViewResult>(Request(new AccountController()).Register(model));
            model.Password = "hafhaf";
            Assert.IsType<RedirectToRouteResult>(Request(new AccountController()).Register(model));
            Assert.Equal("Pes", FormsAuthentication.Decrypt(HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value).Name);
            // The user name is taken now.
            Assert.IsType<ViewResult>(Request(new AccountController()).Register(model));
            // The refused second registration leaves the first one's role and customer record in
            // place.
            Assert.True(Roles.IsUserInRole("Pes", "Customers"));
            using (var unit = new StoreUnitOfWork())
                Assert.Equal("Pes Hlídací", unit.CustomerManager.Get("Pes").Name);
        }

        [DatabaseFact]
        public void ChangePasswordReplacesTheOldOne() {
            Preload();
            // A wrong old password adds a model error and leaves the password as it was.
            var wrong = (ViewResult)Request(new AccountController(), "Slon").ChangePassword(new ChangePasswordModel { OldPassword = "veverka", NewPassword = "chobot" });
            Assert.False(wrong.ViewData.ModelState.IsValid);
            var right = (ViewResult)Request(new AccountController(), "Slon").ChangePassword(new ChangePasswordModel { OldPassword = "slon", NewPassword = "chobot" });
            Assert.Equal("Your password has been changed.", right.ViewData["Message"]);
            var membership = new AccountMembershipService();
            // The old password stops working once the new one is set.
            Assert.False(membership.ValidateUser("Slon", "slon"));
            Assert.True(membership.ValidateUser("Slon", "chobot"));
        }
    }
}
