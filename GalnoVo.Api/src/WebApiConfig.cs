/*
 * Sets up Web API routing. Attribute routes such as api/generatecode are mapped first, then the
 * conventional api/{controller}/{id} route with an optional id.
 */
using System.Web.Http;

namespace GalnoVo.Api
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API routes
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
