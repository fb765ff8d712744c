/*
 * Supplies a dashboard news feed as navigator nodes. GetNodes picks a feed by matching the path
 * against a Feeds member name, then builds nodes from the latest completed orders, from the most
 * recently modified paragraphs, or from a fixed demo list. Both data feeds get their size from
 * GetMaxFeedItemsCount, which reads "max-feed-items" from the request parameters. Each node's
 * default action opens the related admin screen, and the navigator offers no actions of its own.
 */
using System.Collections.Generic;
using Dynamicweb.Content;
using Dynamicweb.Core.UI;
using Dynamicweb.Core.UI.Icons;
using Dynamicweb.Ecommerce.Orders;
using Dynamicweb.Extensibility;
using Dynamicweb.Management.Actions;
using Dynamicweb.SystemTools;
using DWAction = Dynamicweb.Core.UI.Actions.Action;

namespace Dynamicweb.Management.Demo.Widgets
{
    [Navigator(SystemName)]
    public class DemoNewsFeed : INavigator
    {
        public const string SystemName = "NewsFeed";

        public IEnumerable<Node> GetNodes(string path, IDictionary<string, string> requestParams)
        {
            // The match is on the enum name and ignores case, so "latestwork" selects this feed.
            // Any other path, including null or the names Shortcuts and AvailableUpdates, falls
            // through to the demo nodes.
            if(string.Equals(path, Feeds.LatestWork.ToString(), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return GetLatestWorkNodes(requestParams);
            }

            if (string.Equals(path, Feeds.LatestOrders.ToString(), System.StringComparison.InvariantCultureIgnoreCase))
            {
                return GetLatestOrdersNodes(requestParams);
            }

            return GetTempNodes(requestParams);
        }

        private IEnumerable<Node> GetLatestOrdersNodes(IDictionary<string, string> requestParams)
        {
            var nodes = new List<Node>();
            // Four items are used when the parameter is missing or below 1.
            int maxFeedItems = GetMaxFeedItemsCount(requestParams, 4);

            OrderCollection orders = new OrderCollection();
            // maxFeedItems is an int, so only a number is placed into the query text. Only
            // completed orders are loaded, with the most recently modified first.
            orders.Load($"SELECT TOP {maxFeedItems} * FROM EcomOrders WHERE OrderComplete=1 ORDER BY OrderModified DESC");

            foreach (var order in orders)
            {
                // The order id serves as both Id and Title. The colon in the format is quoted so
                // it stays literal whatever the culture's time separator is.
                nodes.Add(new Node() { Id = order.Id.ToString(), Icon = KnownIcon.Cart, Title = order.Id.ToString(), Hint = order.TotalPriceFormatted + ", " + order.Modified.ToString("ddd, dd MMM yyyy HH':'mm"), DefaultAction = new OpenScreenAction("/Admin/Module/eCom_Catalog/dw7/Edit/EcomOrder_Edit.aspx?ID=" + order.Id, "Ecommerce") });
            }

            return nodes;
        }

        private IEnumerable<Node> GetLatestWorkNodes(IDictionary<string, string> requestParams)
        {
            var nodes = new List<Node>();
            var paragraphService = Extensions.GetParagraphService(ServiceLocator.Current);

            int maxFeedItems = GetMaxFeedItemsCount(requestParams, 4);

            foreach (Paragraph paragraph in paragraphService.GetLatestModifiedParagraphs(maxFeedItems))
            {
                // Each placeholder is followed by its replacement: the author always shows as
                // "N/A", and the time uses the same format as the orders feed.
                nodes.Add(new Node() { Id = paragraph.ID.ToString(), Icon = paragraph.Icon, Title = paragraph.Header, Hint = Translator.Translate("Modified by %n%, at %dt%", "%n%", "N/A", "%dt%", paragraph.Audit.LastModifiedAt.ToString("ddd, dd MMM yyyy HH':'mm")), DefaultAction = new OpenScreenAction($"/Admin/Content/ParagraphEdit.aspx?ID={paragraph.ID}&PageID={paragraph.PageID}&NavigatorSync=SelectPage", "Content") });
            }

            return nodes;
        }

        /// <summary>
        /// For example, "10" gives 10, while "0", "-3" or a missing key give defaultCount. A
        /// non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        private static int GetMaxFeedItemsCount(IDictionary<string, string> requestParams, int defaultCount)
        {
            int maxCount = 0;
            string maxFeedItemsStr;

            if (requestParams.TryGetValue("max-feed-items", out maxFeedItemsStr))
            {
                maxCount = System.Convert.ToInt32(maxFeedItemsStr);
            }

            if (maxCount < 1)
            {
                maxCount = defaultCount;
            }

            return maxCount;
        }

        private IEnumerable<Node> GetTempNodes(IDictionary<string, string> requestParams)
        {
            // Fixed entries that do not depend on requestParams.
            return new List<Node>
            {
                new Node() { Id = "Test", Title = "Free workshop: Konvert your visitors", Hint = "Alex Sample from SEO talks", Icon = KnownIcon.Activity, DefaultAction = new OpenScreenAction($"/Admin/Demo/Dashboard") },
                new Node() { Id = "New", Title = "New release: Dynamicweb Core 9.1.0",  Hint = "Update the core package now", Icon = KnownIcon.Router, DefaultAction = new OpenScreenAction($"/Admin/Examples/EcommerceProductEdit.aspx") },
                new Node() { Id = "New", Title = "Blog: 5 steps to effective call-to-action",  Hint = "In collaboration with Example Partner", Icon = KnownIcon.Review, DefaultAction = new OpenScreenAction($"/Admin/Examples/EcommerceProductEdit.aspx") }
            };
        }

        IEnumerable<DWAction> INavigator.GetActions(string path, IDictionary<string, string> requestParams)
        {
            return new List<DWAction>();
        }

        /// <summary>
        /// Numbering starts at 1, so AvailableUpdates is 2, LatestWork is 3 and LatestOrders is 4.
        /// GetNodes compares only the names.
        /// </summary>
        internal enum Feeds
        {
            Shortcuts = 1,
            AvailableUpdates,
            LatestWork,
            LatestOrders
        }
    }
}
