using System.Web;
using System.Web.Mvc;

using Elmah;

namespace Store.Web.Code
{
    /// <summary>
    /// Logs exceptions that MVC marks handled, which would otherwise never reach ELMAH.
    /// </summary>
    public class ElmahHandleErrorAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            // base method marks exception handled
            // (for setting custom status code)
            base.OnException(context);

            var e = context.Exception;

            if (context.ExceptionHandled // if unhandled, will be logged anyhow
                    && !RaiseErrorSignal(e) // prefer signal mechanism
                    && !IsFiltered(context)) // respect error filtering
                LogException(e); // log using any filters set on ELMAH
        }

        static bool RaiseErrorSignal(System.Exception e)
        {
            // let Elmah log exceptions by raising a "signal"
            var context = HttpContext.Current;
            // With no current request there is no signal, so the caller falls back to writing the
            // log directly.
            if (context == null)
                return false;
            var signal = ErrorSignal.FromContext(context);
            if (signal == null)
                return false;

            // Returning true tells the caller the exception is reported, so it skips direct
            // logging.
            signal.Raise(e, context);
            return true;
        }

        /// <summary>
        /// True when the assertion in the elmah/errorFilter section matches; with no such section,
        /// nothing is filtered.
        /// </summary>
        static bool IsFiltered(ExceptionContext context)
        {
            Elmah.ErrorFilterConfiguration config = 
                context.HttpContext.GetSection("elmah/errorFilter") as 
                Elmah.ErrorFilterConfiguration;

            if (config == null)
                return false;

            var testContext = new Elmah.ErrorFilterModule.AssertionHelperContext(
                context.Exception, HttpContext.Current);

            return config.Assertion.Test(testContext);
        }

        private static void LogException(System.Exception e)
        {
            var context = HttpContext.Current;

            ErrorLog.GetDefault(context).Log(new Elmah.Error(e, context));
        }
    }
}
