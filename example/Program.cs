// The example plays the host platform's part: it takes one admin URL, calls the add-in as the host
// would, and prints what the host would get.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Dynamicweb.Core.UI;
using Dynamicweb.Management.Demo;
using Dynamicweb.UI.Elements;
using Newtonsoft.Json;

namespace Example
{
    public class Program
    {
        /// <summary>
        /// Passes the first argument, or an empty string when none is given, to Run and returns its
        /// exit code to the shell.
        /// </summary>
        public static int Main(string[] args)
        {
            return Run(args.FirstOrDefault() ?? "", Console.Out);
        }

        /// <summary>
        /// Routes the URL one of three ways. The navigator API path gets a navigator listing. A
        /// path under DemoController's area and prefix that names a routed action gets that
        /// action's output. Anything else is reported as not served. It returns 0 on success and 1
        /// otherwise, including for any exception.
        /// </summary>
        public static int Run(string url, TextWriter output)
        {
            try
            {
                // Splitting into at most two parts keeps any further '?' inside the query string.
                // For example, "/Admin/Demo/test/?a=1" gives the path "/Admin/Demo/test" and the
                // query "a=1".
                var parts = url.Split(new[] { '?' }, 2);
                var path = parts[0].TrimEnd('/');
                var queryString = parts.Length > 1 ? parts[1] : "";
                var query = HttpUtility.ParseQueryString(queryString);
                // This is a plain, case-sensitive string comparison, unlike the case-insensitive
                // area test below.
                if (path == NavigatorController.Path)
                {
                    return ShowNavigator(query, output);
                }

                // The prefix is built from DemoController's RouteArea and RoutePrefix attributes:
                // an area A and a prefix P give "/A/P".
                var prefix = $"/{typeof(DemoController).GetCustomAttribute<RouteAreaAttribute>().AreaName}/{typeof(DemoController).GetCustomAttribute<RoutePrefixAttribute>().Prefix}";
                // The path must equal the prefix or continue it with a '/'. This way, a path that
                // only shares the prefix's leading letters, such as "/A/PX", stays outside the
                // area.
                var inArea = path.Equals(prefix, StringComparison.OrdinalIgnoreCase) || path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase);
                // The remainder after the prefix loses its leading slashes. It is empty when the
                // path is the prefix itself, and FindAction turns that into the default action.
                var action = inArea ? FindAction(path.Substring(prefix.Length).TrimStart('/')) : null;
                if (action != null)
                {
                    return ShowAction(action, queryString, output);
                }

                output.WriteLine($"{url}: a page of the platform itself; this add-in does not serve it.");
                return 1;
            }
            catch (Exception exception)
            {
                // GetBaseException unwraps the TargetInvocationException that reflective Invoke
                // calls wrap around errors. As a result, the printed type is the real one, such as
                // FormatException.
                var error = exception.GetBaseException();
                output.WriteLine($"Error: {error.GetType().Name}: {error.Message}");
                return 1;
            }
        }

        private static int ShowNavigator(NameValueCollection query, TextWriter output)
        {
            // Single throws unless exactly one type's navigator name equals the name parameter.
            // When that parameter is missing, null is compared with null, so types without the
            // attribute match too.
            var type = typeof(DemoController).Assembly.GetTypes().Single(t => t.GetCustomAttribute<NavigatorAttribute>()?.Name == query["name"]);
            var navigator = (INavigator)Activator.CreateInstance(type);
            var path = query["path"] ?? "";
            // Every query parameter, name and path included, is passed on. Keys that are null,
            // which come from items without '=', are dropped because a dictionary cannot hold
            // them. A repeated key gives its values joined by commas.
            var requestParams = query.AllKeys.Where(key => key != null).ToDictionary(key => key, key => query[key]);
            if (navigator is IArea area)
            {
                output.WriteLine(Describe(area));
            }

            foreach (var item in navigator.GetNodes(path, requestParams).Cast<object>().Concat(navigator.GetActions(path, requestParams)))
            {
                output.WriteLine(Describe(item));
            }

            return 0;
        }

        /// <summary>
        /// An empty route falls back to the action named in the {action=Name} default of the
        /// controller's Route template. Otherwise the route must equal a method's Route template,
        /// ignoring case. The result is null when no method matches.
        /// </summary>
        private static MethodInfo FindAction(string route)
        {
            if (route == "")
            {
                route = Regex.Match(typeof(DemoController).GetCustomAttribute<RouteAttribute>().Template, @"\{action=(\w+)\}").Groups[1].Value;
            }

            return typeof(DemoController).GetMethods().SingleOrDefault(m => string.Equals(m.GetCustomAttribute<RouteAttribute>()?.Template, route, StringComparison.OrdinalIgnoreCase));
        }

        private static int ShowAction(MethodInfo action, string queryString, TextWriter output)
        {
            var writer = new StringWriter();
            // The request URL uses the method name, not its route. The response writes into
            // writer, so whatever ExecuteResult writes can be printed afterwards.
            var httpContext = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost/" + action.Name, queryString), new HttpResponse(writer)));
            var controller = new DemoController();
            controller.ControllerContext = new ControllerContext(httpContext, new RouteData(), controller);
            // The action is invoked with no arguments. An action that takes parameters makes
            // Invoke throw, and Run reports it.
            var result = (ActionResult)action.Invoke(controller, null);
            if (result is ViewResult view)
            {
                // A view result with no view name uses the action's name. The view is the
                // DemoViews method of that name, and the Element tree it returns is drawn against
                // the result's model.
                var viewName = string.IsNullOrEmpty(view.ViewName) ? action.Name : view.ViewName;
                Draw((Element)typeof(DemoViews).GetMethod(viewName).Invoke(new DemoViews(), null), view.Model, "", output);
            }
            else
            {
                result.ExecuteResult(controller.ControllerContext);
                // The captured response is printed with a trailing newline, which the JSON tests
                // expect.
                output.WriteLine(writer);
            }

            return 0;
        }

        // An element line holds its kind, its settings and, for each binding, the model's member
        // and the value read from the model.
        private static void Draw(Element element, object model, string indent, TextWriter output)
        {
            var settings = element.Settings.Select(setting => $"{setting.Key}: {setting.Value}");
            // Each binding's body must be a plain member access, or the cast throws. The compiled
            // lambda runs on the model and its value is printed as JSON, so a null value prints
            // "null".
            var bindings = element.Bindings.Select(binding => $"{binding.Key}: {((MemberExpression)binding.Value.Body).Member.Name} = {JsonConvert.SerializeObject(binding.Value.Compile().DynamicInvoke(model))}");
            output.WriteLine($"{indent}{element.Kind}({string.Join(", ", settings.Concat(bindings))})");
            foreach (var child in element.Children)
            {
                // Each level of children is indented two more spaces.
                Draw(child, model, indent + "  ", output);
            }
        }

        /// <summary>
        /// Null, strings and value types print through Convert.ToString; null gives "" and an enum
        /// gives its name, as in "Icon: Gauge". Other objects print as TypeName(Prop: value, ...),
        /// recursing into each public property.
        /// </summary>
        private static string Describe(object item)
        {
            if (item == null || item is string || item.GetType().IsValueType)
            {
                return Convert.ToString(item);
            }

            return $"{item.GetType().Name}({string.Join(", ", item.GetType().GetProperties().Select(p => $"{p.Name}: {Describe(p.GetValue(item))}"))})";
        }
    }
}
