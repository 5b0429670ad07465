/*
 * At start-up, registers the Web API configuration and the Ninject resolver, then the MVC global
 * filters and a default MVC route.
 */
using GalnoVo.Dependency.DI;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace GalnoVo.Api
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            GlobalConfiguration.Configuration.DependencyResolver = new NinjectResolver();
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            // With these defaults, "/" goes to Home/Index, and "/Account" goes to Account/Index.
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
