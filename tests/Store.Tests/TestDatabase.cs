[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Store.Tests {
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
    using System.Web.Security;
    using Store.Web.Controllers;
    using Xunit;

    /// <summary>
    /// A test that needs the database: skipped where the native SQLite library does not exist.
    /// </summary>
    public sealed class DatabaseFactAttribute : FactAttribute {
        public DatabaseFactAttribute() {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                this.Skip = "The native SQLite library is built for x86_64 only.";
        }
    }

    /// <summary>
    /// Gives each test an empty database made from the shipped schema, found through |DataDirectory|.
    /// </summary>
    public abstract class TestDatabase : IDisposable {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase() {
            Directory.CreateDirectory(this.directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", this.directory);
            // Roots the application here, so that System.Web finds its configuration for a request.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                return;
            using (var connection = new SQLiteConnection("data source=" + Path.Combine(this.directory, "Store.sqlite"))) {
                connection.Open();
                using (var command = connection.CreateCommand()) {
                    command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StoreEntityModel.edmx.sql"));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Gives the controller a request of its own, from the given user with the roles that the
        /// role provider keeps.
        /// </summary>
        protected static T Request<T>(T controller, string userName = null) where T : Controller {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            if (userName != null)
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(userName), Roles.GetRolesForUser(userName));
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext);
            return controller;
        }

        /// <summary>
        /// Posts the Preload data page: 8 products, customers Veverka and Slon.
        /// </summary>
        protected static void Preload() {
            using (var controller = new PreloadDataController())
                Assert.Equal("Product were created.", ((ViewResult)controller.Index(new FormCollection())).ViewData["Message"]);
        }

        public void Dispose() {
            HttpContext.Current = null;
            SQLiteConnection.ClearAllPools();
            Directory.Delete(this.directory, true);
        }
    }
}
