// Stand-in for the host platform's administration API: navigators, areas, nodes, actions, icons,
// translation, the executing context and the JSON results. A plain replacement that lets the
// add-in run outside the host; the example plays the host that calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Mvc;
using System.Xml.Linq;
using Dynamicweb.Core.UI.Icons;
using Newtonsoft.Json;
using Action = Dynamicweb.Core.UI.Actions.Action;

namespace Dynamicweb.Core
{
    public class ApplicationResponse
    {
        public ApplicationResponse(bool success, object data)
        {
            Success = success;
            Data = data;
        }

        public bool Success { get; }
        public object Data { get; }
    }

    public class JsonNetResult : ActionResult
    {
        public object Data { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            context.HttpContext.Response.ContentType = "application/json";
            context.HttpContext.Response.Write(JsonConvert.SerializeObject(Data));
        }
    }
}

namespace Dynamicweb.Core.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NavigatorAttribute : Attribute
    {
        public NavigatorAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public interface INavigator
    {
        IEnumerable<Node> GetNodes(string path, IDictionary<string, string> requestParams);
        IEnumerable<Action> GetActions(string path, IDictionary<string, string> requestParams);
    }

    public interface IArea
    {
        string Color { get; set; }
        XElement Configuration { get; set; }
        string Image { get; set; }
        string Name { get; set; }
        string Title { get; set; }
        string DefaultAction { get; set; }
    }

    public class Node
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Hint { get; set; }
        public KnownIcon Icon { get; set; }
        public Action DefaultAction { get; set; }
        public bool HasNodes { get; set; }
        public bool HasActions { get; set; }
    }

    public static class NavigatorController
    {
        // The host answers this URL with the nodes and actions of the navigator named in it.
        public const string Path = "/Admin/Api/Navigator";

        public static string NavigateUrl(string name, string path)
        {
            return $"{Path}?name={Uri.EscapeDataString(name)}&path={Uri.EscapeDataString(path)}";
        }
    }
}

namespace Dynamicweb.Core.UI.Icons
{
    public enum KnownIcon
    {
        Activity, AppleiOS, ArrowAltUp, Cart, ChartLine, Comment, Comments, ComputerTerminal, Cube, Database,
        Gauge, KeyboardDown, LayerEdit, Palette, PaperPlane, PaperPlaneO, Photo, RectangleList, Registration,
        Repository, Review, Router, Search, ShoppingCart, Sitemap, SoundOutput, Store, SyncAlt, TextFont, Widget
    }
}

namespace Dynamicweb.Core.UI.Actions
{
    public abstract class Action
    {
    }
}

namespace Dynamicweb.Management.Actions
{
    public class OpenScreenAction : Action
    {
        public OpenScreenAction(string url, string area = null)
        {
            Url = url;
            Area = area;
        }

        public string Url { get; }
        public string Area { get; }
    }

    public class AjaxAction : Action
    {
        public KnownIcon Icon { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public Action OnSuccess { get; set; }
    }

    public class ShowMessageAction : Action
    {
        public ShowMessageAction(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}

namespace Dynamicweb.SystemTools
{
    public static class Translator
    {
        // There is no translation store: the text stays as it is, and each placeholder is replaced
        // by the value that follows it.
        public static string Translate(string text, params string[] placeholdersAndValues)
        {
            for (var i = 0; i + 1 < placeholdersAndValues.Length; i += 2)
            {
                text = text.Replace(placeholdersAndValues[i], placeholdersAndValues[i + 1]);
            }

            return text;
        }
    }
}

namespace Dynamicweb.Environment
{
    public static class ExecutingContext
    {
        // The stand-in has one culture for either side of the platform: the one the process runs in.
        public static CultureInfo GetCulture(bool frontend)
        {
            return CultureInfo.CurrentCulture;
        }
    }
}
