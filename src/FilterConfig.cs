/*
 * Registers HandleErrorAttribute globally so unhandled action exceptions can render the shared
 * error view.
 */
using System.Web;
using System.Web.Mvc;

namespace Portfolio
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
