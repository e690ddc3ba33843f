// Stand-in for ELMAH, the error logging library, which is not served here: only what
// Store.Web.Code.ElmahHandleErrorAttribute calls. Errors are appended, one line each, to
// App_Data/Elmah.log of the application.
namespace Elmah {
    using System;
    using System.IO;
    using System.Web;

    public class Error {
        public Error(Exception e, HttpContext context) {
            this.Exception = e;
            this.Time = DateTime.UtcNow;
            this.Url = context == null ? null : context.Request.RawUrl;
        }

        public Exception Exception { get; private set; }
        public DateTime Time { get; private set; }
        public string Url { get; private set; }
    }

    public class ErrorLog {
        private static readonly object Sync = new object();

        public static ErrorLog GetDefault(HttpContext context) {
            return new ErrorLog();
        }

        public void Log(Error error) {
            string directory = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            string line = string.Format("{0:o} {1}: {2} {3}{4}", error.Time, error.Exception.GetType().FullName,
                error.Exception.Message.Replace(Environment.NewLine, " "), error.Url, Environment.NewLine);
            lock (Sync) {
                Directory.CreateDirectory(directory);
                File.AppendAllText(Path.Combine(directory, "Elmah.log"), line);
            }
        }
    }

    public class ErrorSignal {
        public static ErrorSignal FromContext(HttpContext context) {
            return new ErrorSignal();
        }

        /// <summary>
        /// This stub logs straight to the file. In ELMAH, Raise fires an event that the configured
        /// modules handle with their filters.
        /// </summary>
        public void Raise(Exception e, HttpContext context) {
            ErrorLog.GetDefault(context).Log(new Error(e, context));
        }
    }

    public interface IAssertion {
        bool Test(object context);
    }

    public class ErrorFilterConfiguration {
        public IAssertion Assertion { get; set; }
    }

    public class ErrorFilterModule {
        public class AssertionHelperContext {
            public AssertionHelperContext(Exception e, HttpContext context) {
                this.Exception = e;
                this.Context = context;
            }

            public Exception Exception { get; private set; }
            public HttpContext Context { get; private set; }
        }
    }
}
