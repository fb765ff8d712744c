/*
 * Tests drive Program.Run the way the host would, checking its exit code and printed text.
 * Host.Run points DEMO_DATABASE at a fresh temporary file, opens it so the schema is created, runs
 * the given SQL rows, and then calls the example. Test parallelization is turned off because the
 * environment variable is shared by the whole process, and runs must not switch each other's
 * databases mid-call. AreaTests cover the Demo navigator's tree and routing, ScreenTests the drawn
 * element trees and JSON, and NewsFeedTests the order and paragraph feeds and their max-feed-items
 * limit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dynamicweb.Core.UI;
using Example;
using Newtonsoft.Json;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Host
    {
        // Runs the example on the URL against a new stand-in database that holds the given rows.
        public static string Run(string url, string rows = null, int exitCode = 0)
        {
            // A new GUID file name gives each run an empty database, so no test sees another's
            // rows.
            System.Environment.SetEnvironmentVariable(StandInDatabase.Setting, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            using (var connection = StandInDatabase.Open())
            using (var command = connection.CreateCommand())
            {
                // Null rows means no rows are inserted; only the schema is in place.
                command.CommandText = rows ?? "";
                command.ExecuteNonQuery();
            }

            var output = new StringWriter();
            Assert.Equal(exitCode, Program.Run(url, output));
            // Carriage returns are stripped so that expected text written with "\n" matches on
            // every platform.
            return output.ToString().Replace("\r", "");
        }

        public static string Navigate(string navigator, string path, string rows = null)
        {
            return Run(NavigatorController.NavigateUrl(navigator, path), rows);
        }

        public static string Ids(string output)
        {
            // Collects, in output order, the text between "Node(Id: " and the first comma on each
            // line that starts a node. For example, lines "Node(Id: O5, ..." and "Node(Id: O4,
            // ..." give "O5 O4". Output without nodes gives "".
            return string.Join(" ", Regex.Matches(output, @"^Node\(Id: ([^,]*)", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value));
        }
    }

    public class AreaTests
    {
        [Fact]
        public void TheAreaComesFirstThenItsRootNodes()
        {
            var output = Host.Navigate("Demo", "");

            Assert.StartsWith("DemoManagementArea(Color: black, Configuration: , Image: home, Name: Demo, Title: Demo, DefaultAction: /Admin/Blank.aspx)\nNode(Id: Workspace, Title: Workspace, Hint: , Icon: Gauge, DefaultAction: OpenScreenAction(Url: /Admin/Demo/Workspace, Area: ), HasNodes: False, HasActions: False)\n", output);
            Assert.Equal("Workspace contentBuilder1 ProductEdit1 ProductEdit2 OrderPage1 OrderPage2 WidgetsList PCM-EcommerceWorkspace PCM Dialogs Test1 UIControls SmartSearch ContentEdit NewOrderReportPOC", Host.Ids(output));
            Assert.Contains("Node(Id: SmartSearch, Title: Smart Search Tests, Hint: , Icon: Search, DefaultAction: OpenScreenAction(Url: /Admin/Demo/CyclicModelTest1, Area: ), HasNodes: True", output);
        }

        [Theory]
        [InlineData("PCM", 15, "ProductQueries")]
        [InlineData("ProductQueries", 5, "ProductQueries-One")]
        [InlineData("ProductSubQueries", 3, "ProductSubQueries-MyLatest")]
        [InlineData("Content", 2, "Content-ItemTypeParagraphList")]
        [InlineData("Unknown", 0, "")]
        public void EachBranchGivesItsNodes(string path, int count, string firstId)
        {
            // RemoveEmptyEntries matters for the "Unknown" case. Splitting "" would otherwise give
            // one empty id instead of none.
            var ids = Host.Ids(Host.Navigate("Demo", path)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(count, ids.Length);
            Assert.Equal(firstId, ids.FirstOrDefault() ?? "");
        }

        [Fact]
        public void SmartSearchesNodeHasNodesWhileTheNamedProviderHasOne()
        {
            // A smart search whose provider type is the user provider makes the node report
            // HasNodes True. Compare the next test, where a SQL-provider search gives False.
            var output = Host.Navigate("Demo", "SmartSearch", "INSERT INTO SmartSearches (Name, ProviderType) VALUES ('Users', 'Dynamicweb.Modules.Searching.SmartSearch.UserProviderSmartSearch')");

            Assert.Contains("Node(Id: SMART_SEARCHES, Title: SqlSmartSearchProvider, Hint: , Icon: Photo, DefaultAction: OpenScreenAction(Url: /Admin/Content/Management/SmartSearches/EditSmartSearch.aspx?CMD=ADD_SMART_SEARCH&calledFrom=userMgr&providerType=Dynamicweb.ConfigurableSqlProviderSmartSearch&config=Content, Area: ), HasNodes: True, HasActions: True)", output);
        }

        [Fact]
        public void SmartSearchesNodeHasNoNodesForOtherProviders()
        {
            var output = Host.Navigate("Demo", "SmartSearch", "INSERT INTO SmartSearches (Name, ProviderType) VALUES ('Sql', 'Dynamicweb.ConfigurableSqlProviderSmartSearch')");

            Assert.Contains("Area: ), HasNodes: False, HasActions: True)", output);
        }

        [Fact]
        public void TheTestActionCallsTheTestRoute()
        {
            Assert.EndsWith("\nAjaxAction(Icon: ArrowAltUp, Title: test, Url: /Admin/Demo/test, OnSuccess: ShowMessageAction(Message: test))\n", Host.Navigate("Demo", ""));
            // The JSON ends with a newline because ShowAction prints the captured response with
            // WriteLine.
            Assert.Equal("{\"Success\":true,\"Data\":{\"Id\":1,\"Title\":\"\"}}\n", Host.Run("/Admin/Demo/test"));
        }

        [Fact]
        public void PagesOfThePlatformAreNotServed()
        {
            Assert.Contains("does not serve it", Host.Run("/Admin/Blank.aspx", exitCode: 1));
            // The path lies inside the area, but no action's route is "Dashboard". FindAction
            // therefore gives null and the URL falls through to "not served".
            Assert.Contains("does not serve it", Host.Run("/Admin/Demo/Dashboard", exitCode: 1));
        }
    }

    public class ScreenTests
    {
        // Four visitors in the last seven days, two of them on one day, and one older visitor.
        private const string Visitors = "INSERT INTO Visitors (LastVisit) VALUES (datetime('now', 'localtime', '-1 days')), (datetime('now', 'localtime', '-1 days')), (datetime('now', 'localtime', '-3 days')), (datetime('now', 'localtime', '-5 days')), (datetime('now', 'localtime', '-9 days'))";

        /// <summary>
        /// Builds the chart the screens should bind: a count per weekday index, 0 for Sunday
        /// through 6, for the visitors 1, 1, 3 and 5 days back. The 9-day visitor is left out. If
        /// today is Wednesday, the series is [1,0,2,0,0,1,0]. The labels are the current culture's
        /// abbreviated day names.
        /// </summary>
        private static string Chart()
        {
            var series = new double[7];
            foreach (var days in new[] { 1, 1, 3, 5 })
            {
                series[(int)DateTime.Now.AddDays(-days).DayOfWeek]++;
            }

            return JsonConvert.SerializeObject(new { Labels = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames, Series = series });
        }

        [Fact]
        public void WorkspaceDrawsTheCardsWithLastWeeksVisitors()
        {
            var output = Host.Run("/Admin/Demo/Workspace", Visitors);

            Assert.StartsWith("Screen()\n  WidgetCard(Columns: 4, Title: Latest news, Color: blue)\n    Teaser()\n  WidgetCard(Columns: 4, Title: Shortcuts)\n    DataListView(DataSource: " + NavigatorController.NavigateUrl("NewsFeed", "Shortcuts") + ")\n", output);
            Assert.Contains("  WidgetCard(Columns: 3)\n    Chart(ChartType: BAR, Title: Bar Chart: Latest Visitors, Count: LatestVisitorsCount = 4, Data: LatestVisitorsChartData = " + Chart() + ")\n  WidgetCard(Columns: 3)\n    Chart(DataSource: /Admin/Demo/VisitorsChart)\n", output);
            // Three charts on the Workspace screen bind the same count and data.
            Assert.Equal(3, Regex.Matches(output, "Count: LatestVisitorsCount = 4, Data: LatestVisitorsChartData = " + Regex.Escape(Chart())).Count);
            Assert.EndsWith("  WidgetCard(Columns: 6, Title: Latest orders, Color: pink)\n    DataListView(DataSource: " + NavigatorController.NavigateUrl("NewsFeed", "LatestOrders") + ")\n  WidgetCard(Columns: 2)\n", output);
        }

        [Fact]
        public void IndexDrawsTheSameCardsWithoutVisitors()
        {
            var output = Host.Run("/Admin/Demo", Visitors);

            Assert.Equal(output, Host.Run("/Admin/Demo/Index", Visitors));
            // Index must draw Workspace's cards with a visitor count of 0 and null chart data,
            // even though visitor rows exist.
            Assert.Equal(Host.Run("/Admin/Demo/Workspace", Visitors).Replace("LatestVisitorsCount = 4, Data: LatestVisitorsChartData = " + Chart(), "LatestVisitorsCount = 0, Data: LatestVisitorsChartData = null"), output);
        }

        [Fact]
        public void VisitorsChartIsJson()
        {
            Assert.Equal("{\"Id\":4,\"Title\":\"Latest Visitors AJAX\",\"Chart\":" + Chart() + "}\n", Host.Run("/Admin/Demo/VisitorsChart", Visitors));
        }

        [Fact]
        public void CyclicModelScreenBindsTheTitle()
        {
            Assert.Equal("Screen()\n  Card()\n    Section()\n      TextBox(Value: Title = \"Test\")\n", Host.Run("/Admin/Demo/CyclicModelTest1"));
        }
    }

    public class NewsFeedTests
    {
        // Five completed orders and a newer one that is not completed.
        private const string Orders = "INSERT INTO EcomOrders VALUES ('O1', 1, '2026-12-01 10:00:00', 10.5), ('O2', 1, '2026-12-05 09:30:00', 1234.5), ('O3', 1, '2026-12-08 18:45:00', 99.99), ('O4', 1, '2026-12-09 07:00:00', 3), ('O5', 1, '2026-12-10 08:15:00', 7), ('O6', 0, '2026-12-11 10:00:00', 20)";

        [Fact]
        public void LatestOrdersListsFourCompletedOrdersNewestFirst()
        {
            var output = Host.Navigate("NewsFeed", "LatestOrders", Orders);

            // O6 is left out as not completed and O1 as the oldest, since the default is four
            // orders.
            Assert.Equal("O5 O4 O3 O2", Host.Ids(output));
            Assert.Contains("Node(Id: O5, Title: O5, Hint: 7.00, Thu, 10 Dec 2026 08:15, Icon: Cart, DefaultAction: OpenScreenAction(Url: /Admin/Module/eCom_Catalog/dw7/Edit/EcomOrder_Edit.aspx?ID=O5, Area: Ecommerce), HasNodes: False, HasActions: False)", output);
        }

        /// <summary>
        /// A limit of 2 gives two orders. A limit of 0 falls back to the default four, and the path
        /// matches regardless of case. A limit of 9 gives all five completed orders.
        /// </summary>
        [Theory]
        [InlineData("LatestOrders", "2", "O5 O4")]
        [InlineData("latestorders", "0", "O5 O4 O3 O2")]
        [InlineData("LatestOrders", "9", "O5 O4 O3 O2 O1")]
        public void MaxFeedItemsLimitsTheOrders(string path, string maxFeedItems, string ids)
        {
            Assert.Equal(ids, Host.Ids(Host.Run(NavigatorController.NavigateUrl("NewsFeed", path) + "&max-feed-items=" + maxFeedItems, Orders)));
        }

        [Fact]
        public void LatestWorkListsTheLastModifiedParagraphs()
        {
            var output = Host.Navigate("NewsFeed", "LatestWork", "INSERT INTO Paragraphs VALUES (1, 10, 'Welcome', 'TextFont', '2026-12-01 10:00:00'), (2, 10, 'About', 'Photo', '2026-12-05 10:00:00'), (3, 11, 'Contact', 'Cart', '2026-12-03 10:00:00'), (4, 12, 'News', 'Review', '2026-12-11 12:00:00'), (5, 12, 'Jobs', 'Store', '2026-12-02 10:00:00')");

            // Paragraphs come newest first: 4, 2, 3, 5. Paragraph 1, the oldest of five, is cut by
            // a limit of four.
            Assert.Equal("4 2 3 5", Host.Ids(output));
            Assert.StartsWith("Node(Id: 4, Title: News, Hint: Modified by N/A, at Fri, 11 Dec 2026 12:00, Icon: Review, DefaultAction: OpenScreenAction(Url: /Admin/Content/ParagraphEdit.aspx?ID=4&PageID=12&NavigatorSync=SelectPage, Area: Content), HasNodes: False, HasActions: False)\n", output);
        }

        [Theory]
        [InlineData("Shortcuts")]
        [InlineData("AvailableUpdates")]
        [InlineData("Other")]
        public void OtherFeedsGetTheSampleNodes(string path)
        {
            var output = Host.Navigate("NewsFeed", path);

            // Any feed path other than LatestOrders and LatestWork gives the same three sample
            // nodes.
            Assert.Equal("Test New New", Host.Ids(output));
            Assert.StartsWith("Node(Id: Test, Title: Free workshop: Konvert your visitors, Hint: Alex Sample from SEO talks, Icon: Activity, DefaultAction: OpenScreenAction(Url: /Admin/Demo/Dashboard, Area: ), ", output);
        }

        [Fact]
        public void MaxFeedItemsThatIsNotANumberFails()
        {
            // A max-feed-items that is not a number surfaces as a FormatException. Run prints it
            // and returns 1.
            Assert.StartsWith("Error: FormatException: ", Host.Run(NavigatorController.NavigateUrl("NewsFeed", "LatestWork") + "&max-feed-items=abc", exitCode: 1));
        }
    }
}
