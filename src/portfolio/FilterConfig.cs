/*
 * Adds a global HandleErrorAttribute, so unhandled action exceptions render an error view.
 */
using System.Web;
using System.Web.Mvc;

namespace portfolio
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
