/*
 * Starts the application: it creates the database schema if it is absent, routes MVC dependency
 * resolution through Unity, and maps the default route with home/Index as fallback.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using MvcApplication1.Models;
using Unity;

namespace MvcApplication1
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            new Database1Entities().Database.EnsureCreated();

            var container = new UnityContainer();
            // Returning null for interfaces and abstract types lets MVC use its own defaults for
            // them.
            DependencyResolver.SetResolver(
                t => t.IsInterface || t.IsAbstract ? null : container.Resolve(t),
                t => Enumerable.Empty<object>());

            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
