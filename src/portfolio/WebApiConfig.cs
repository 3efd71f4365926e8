/*
 * Maps Web API controllers under the api/ prefix. Because id is optional, both api/items and
 * api/items/5 match this route.
 */
using System.Web.Http;

namespace portfolio
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API routes
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
