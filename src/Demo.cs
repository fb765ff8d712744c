/*
 * Provides a demo section under the Admin area: an MVC controller serving a workspace page, a JSON
 * test endpoint and a weekly visitor chart; a navigator that builds the demo's node tree; simple
 * view models; and builders that produce screen element trees. The navigator's nodes open screens
 * by URL, several of them the controller's own /Admin/Demo routes, and its single action calls the
 * test endpoint. The Workspace action fills a DemoModel with per-weekday visitor data from the
 * leads statistics. DemoViews.Workspace binds chart widgets to those model fields, while one chart
 * fetches the same data again from the VisitorsChart route. DemoPageModel and DemoAreaModel
 * reference each other and back the cyclic-model test screen.
 */
using Dynamicweb.Analytics.Leads.LeadsStatistic;
using Dynamicweb.Core;
using Dynamicweb.Core.UI;
using Dynamicweb.Environment;
using Dynamicweb.Management.Actions;
using Dynamicweb.Management.Demo.Widgets;
using Dynamicweb.SmartSearch;
using Dynamicweb.SystemTools;
using Dynamicweb.UI.Elements;
using Dynamicweb.UI.Elements.Displays;
using Dynamicweb.UI.Elements.Displays.Charts;
using Dynamicweb.UI.Elements.Layouts;
using Dynamicweb.UI.Elements.Screens;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;
using Action = Dynamicweb.Core.UI.Actions.Action;
using Icons = Dynamicweb.Core.UI.Icons;

namespace Dynamicweb.Management.Demo
{
    /// <summary>
    /// The area and prefix combine with each action's Route value, so Index answers at
    /// /Admin/Demo/Index and Test at /Admin/Demo/test. The "{action=Index}" template defaults the
    /// action token to Index. The URLs hard-coded in the navigator and in DemoViews must match
    /// these strings.
    /// </summary>
    [RouteArea("Admin"), RoutePrefix("Demo"), Route("{action=Index}")]
    public class DemoController : Controller
    {
        [Route("Index")]
        public ActionResult Index()
        {
            // Only Title is set, so the model's visitor count stays 0 and its chart data stays
            // null for this screen.
            DemoModel model = new DemoModel { Title = "Index" };
            return View(model);
        }

        [Route("test")]
        public ActionResult Test()
        {
            // Wraps a fixed payload (Id 1, empty Title) in an ApplicationResponse flagged true.
            // AllowGet is needed because MVC's Json result otherwise refuses GET requests. The
            // navigator's AjaxAction points at this route.
            return Json(new ApplicationResponse(true, new { Id = 1, Title = "" }), JsonRequestBehavior.AllowGet);
        }

        [Route("Workspace")]
        public ActionResult Workspace()
        {
            // The helper returns the per-weekday series and hands back the visitor total through
            // its out parameter, and both go into the model the workspace widgets bind to.
            DemoModel model = new DemoModel { Title = "Workspace" };
            int count = 0;
            model.LatestVisitorsChartData = GetLatestWeekVisitorsChartData(out count);
            model.LatestVisitorsCount = count;

            return View(model);
        }

        /// <summary>
        /// Serves the weekly visitor data as JSON for the chart widget whose data source is
        /// /Admin/Demo/VisitorsChart. It runs the statistics query again on every request rather
        /// than reading a model.
        /// </summary>
        [Route("VisitorsChart")]
        public ActionResult GetVisitorsChart()
        {
            int count = 0;
            ChartData data = GetLatestWeekVisitorsChartData(out count);
            // Id carries the visitor total rather than a key, and the chart payload sits under
            // Chart.
            var results = new
            {
                Id = count,
                Title = "Latest Visitors AJAX",
                Chart = data
            };

            return new JsonNetResult
            {
                Data = results
            };
        }

        /// <summary>
        /// Counts the visitors returned by a statistics query that starts seven days before today,
        /// grouped by the weekday of each visitor's last visit. The series always has seven
        /// entries, Sunday first, because the loop walks DayOfWeek in enum order, and weekdays with
        /// no visitors get 0. For example, three visitors last seen on a Monday and none elsewhere
        /// give [0, 3, 0, 0, 0, 0, 0]. Grouping uses only the weekday, so two dates that fall on
        /// the same weekday share one bucket.
        /// </summary>
        private ChartData GetLatestWeekVisitorsChartData(out int totalVisitors)
        {
            // The statistics query reads its filters from name/value pairs, and only PeriodFrom is
            // given here.
            var parameters = new NameValueCollection();
            var culture = ExecutingContext.GetCulture(false);
            // The start date is written with the current culture's short date pattern. The same
            // culture from ExecutingContext.GetCulture(false) also supplies the chart's day labels
            // below.
            parameters.Add("PeriodFrom", DateTime.Now.Date.AddDays(-7).ToString(culture.DateTimeFormat.ShortDatePattern));

            // GetQuery returns both a Query and UnprocessedFilters, and the next line passes both
            // together to GetVisitors.
            var query = LeadsStatistic.Statistics.GetQuery(parameters);
            var results = LeadsStatistic.Statistics.GetVisitors(query.Query, query.UnprocessedFilters);
            // The total reported through the out parameter comes from the result's Total, not from
            // adding up the series.
            totalVisitors = results.Total;
            // Keys a lookup by the DayOfWeek of each visitor's last visit timestamp, so each
            // visitor falls into exactly one group.
            var visitorsByDayOfWeek = results.Visitors.ToLookup(v => v.LastVisit.TimeStamp.DayOfWeek);
            var visitors = new List<double>();
            // In .NET, AbbreviatedDayNames starts with Sunday, like the DayOfWeek enum, so label i
            // lines up with series value i. Series holds the same list that the loop below fills,
            // so the returned data is complete once the loop ends.
            var data = new ChartData()
            {
                Labels = culture.DateTimeFormat.AbbreviatedDayNames,
                Series = visitors
            };
            // Enum.GetValues yields DayOfWeek in ascending order, Sunday (0) through Saturday (6),
            // which fixes the order of the series.
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // A lookup's indexer returns an empty group for a missing key, so the Contains
                // check only makes the zero case explicit.
                if (visitorsByDayOfWeek.Contains(day))
                {
                    visitors.Add(visitorsByDayOfWeek[day].Count());
                }
                else
                {
                    visitors.Add(0);
                }
            }

            return data;
        }

        [Route("CyclicModelTest1")]
        public ActionResult CyclicModelTest1()
        {
            // Only Title is set, so Area stays null even though the model types allow a page,
            // area, page cycle.
            DemoPageModel model = new DemoPageModel { Title = "Test" };
            return View(model);
        }
    }

    /// <summary>
    /// Acts both as the area description (IArea) and as its navigator (INavigator). The properties
    /// describe the area, GetNodes returns one level of the node tree per call, and GetActions
    /// returns the actions for a path.
    /// </summary>
    [Navigator("Demo")]
    public class DemoManagementArea : IArea, INavigator
    {
        /// <summary>
        /// Name starts out as this constant, while the Navigator attribute above uses its own
        /// literal "Demo".
        /// </summary>
        public const string SystemName = "Demo";

        public string Color { get; set; } = "black";

        /// <summary>
        /// Has no default, so Configuration is null until something assigns it.
        /// </summary>
        public XElement Configuration { get; set; }

        public string Image { get; set; } = "home";

        public string Name { get; set; } = SystemName;

        public string Title { get; set; } = "Demo";

        public string DefaultAction { get; set; } = "/Admin/Blank.aspx";

        /// <summary>
        /// Returns the children of the node named by path. A null or empty path gives the fifteen
        /// root nodes, and any other path is matched by prefix against the ids of the expandable
        /// nodes: PCM, ProductQueries, ProductSubQueries, SmartSearch and ContentEdit. A path
        /// matching none of the prefixes yields an empty list, never null. requestParams is not
        /// read.
        /// </summary>
        public IEnumerable<Node> GetNodes(string path, IDictionary<string, string> requestParams)
        {
            var nodes = new List<Node>();

            // IsNullOrEmpty treats null and "" alike, so both produce the root level.
            if (string.IsNullOrEmpty(path))
            {
                nodes.Add(new Node
                {
                    Id = "Workspace",
                    Title = "Workspace",
                    Icon = Icons.KnownIcon.Gauge,
                    DefaultAction = new OpenScreenAction("/Admin/Demo/Workspace")
                });

                nodes.Add(new Node
                {
                    Id = "contentBuilder1",
                    Title = "Content builder",
                    Icon = Icons.KnownIcon.TextFont,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/ContentBuilder/ResponsiveEmail.html")
                });

                nodes.Add(new Node
                {
                    Id = "ProductEdit1",
                    Title = "Product edit - Now",
                    Icon = Icons.KnownIcon.TextFont,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/EcommerceProductEdit.aspx")
                });

                nodes.Add(new Node
                {
                    Id = "ProductEdit2",
                    Title = "Product edit - Later",
                    Icon = Icons.KnownIcon.Cube,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/EcommerceProductEditNoRibbon.aspx")
                });

                nodes.Add(new Node
                {
                    Id = "OrderPage1",
                    Title = "Order page - Now",
                    Icon = Icons.KnownIcon.ShoppingCart,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/EcommerceOrder.aspx")
                });

                nodes.Add(new Node
                {
                    Id = "OrderPage2",
                    Title = "Order page - Later",
                    Icon = Icons.KnownIcon.Registration,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/EcommerceOrderNoRibbon.aspx")
                });

                nodes.Add(new Node
                {
                    Id = "WidgetsList",
                    Title = "Workspace - Widgets list",
                    Icon = Icons.KnownIcon.Widget,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/WidgetsList.aspx")
                });
                nodes.Add(new Node
                {
                    Id = "PCM-EcommerceWorkspace",
                    Title = "Workspace Ecommerce - Now",
                    Icon = Icons.KnownIcon.AppleiOS,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/Workspace.aspx")
                });
                // This is one of the three root nodes with HasNodes set, and a path starting with
                // "PCM" is answered by GetPCMNodes.
                nodes.Add(new Node
                {
                    Id = "PCM",
                    Title = "PCMs",
                    Icon = Icons.KnownIcon.TextFont,
                    DefaultAction = new OpenScreenAction("/Admin/examples/DialogsDemo.aspx"),
                    HasNodes = true
                });
                nodes.Add(new Node
                {
                    Id = "Dialogs",
                    Title = "Dialog examples",
                    Icon = Icons.KnownIcon.ComputerTerminal,
                    DefaultAction = new OpenScreenAction("/Admin/examples/DialogsDemo.aspx")
                });
                nodes.Add(new Node
                {
                    Id = "Test1",
                    Title = "Test cyclic model",
                    Icon = Icons.KnownIcon.Activity,
                    DefaultAction = new OpenScreenAction("/Admin/Demo/CyclicModelTest1")
                });
                nodes.Add(new Node
                {
                    Id = "UIControls",
                    Title = "Controls examples",
                    Icon = Icons.KnownIcon.Palette,
                    DefaultAction = new OpenScreenAction("/Admin/examples/ControlsDemo.aspx")
                });
                // With HasNodes set, a path of "SmartSearch" leads to GetSmartSearchesNodes.
                nodes.Add(new Node
                {
                    Id = "SmartSearch",
                    Title = "Smart Search Tests",
                    Icon = Icons.KnownIcon.Search,
                    DefaultAction = new OpenScreenAction("/Admin/Demo/CyclicModelTest1"),
                    HasNodes = true
                });
                // Its id begins with "Content", the prefix that GetContentNodes answers.
                nodes.Add(new Node
                {
                    Id = "ContentEdit",
                    Title = "Content edit",
                    Icon = Icons.KnownIcon.SyncAlt,
                    HasNodes = true,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/ItemTypeParagraphList.aspx")
                });
                nodes.Add(new Node
                {
                    Id = "NewOrderReportPOC",
                    Title = "New Order Report POC",
                    Icon = Icons.KnownIcon.ChartLine,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/NewOrderReportPOC.aspx")
                });
            }
            else
            {
                // The checks run in order and the first matching prefix wins, so any path
                // beginning with "PCM" gets the PCM list whatever follows it. "ProductSubQueries"
                // does not begin with "ProductQueries", so those two branches do not shadow each
                // other. StartsWith with a plain string compares using the current culture.
                if (path.StartsWith("PCM"))
                {
                    nodes.AddRange(GetPCMNodes());
                }
                else if (path.StartsWith("ProductQueries"))
                {
                    nodes.AddRange(GetProductQueriesNodes());
                }
                else if (path.StartsWith("ProductSubQueries"))
                {
                    nodes.AddRange(GetProductQueriesSubNodes());
                }
                else if (path.StartsWith("SmartSearch"))
                {
                    nodes.AddRange(GetSmartSearchesNodes());
                }
                else if (path.StartsWith("Content"))
                {
                    nodes.AddRange(GetContentNodes());
                }
            }

            return nodes;
        }

        /// <summary>
        /// Holds the children of the PCM node: one expandable ProductQueries node, followed by
        /// nodes that open example screens. A new list is built on each call.
        /// </summary>
        private IEnumerable<Node> GetPCMNodes()
        {
            return new List<Node>()
            {
                new Node
                {
                    // This is the only entry in this list with HasNodes, and its id matches the
                    // "ProductQueries" branch in GetNodes.
                    Id = "ProductQueries",
                    Title = "Product goals and queries - Nodes demo",
                    Icon = Icons.KnownIcon.KeyboardDown,
                    HasNodes = true
                },
                new Node
                {
                    Id = "PCM-Workspace",
                    Title = "Ecommerce workspace - Later",
                    Icon = Icons.KnownIcon.AppleiOS,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMWorkspace.aspx")
                },
                new Node
                {
                    Id = "PCM-VisualRepositories",
                    Title = "Work goals",
                    Icon = Icons.KnownIcon.PaperPlane,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMTaskBuilderQuery.aspx")
                },
                new Node
                {
                    Id = "PCM-Query",
                    Title = "Query",
                    Icon = Icons.KnownIcon.Repository,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMQuery.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistTablesSingle",
                    Title = "Productlist single lang",
                    Icon = Icons.KnownIcon.Store,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListTablesSingle.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistTables",
                    Title = "Productlist tableview",
                    Icon = Icons.KnownIcon.Database,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListTables.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistTablesVert",
                    Title = "Productlist tableview vert",
                    Icon = Icons.KnownIcon.Database,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListTablesVert.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistTablesGoals",
                    Title = "Productlist tableview Goals",
                    Icon = Icons.KnownIcon.PaperPlaneO,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListTablesGoals.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistTablesVertGoals",
                    Title = "Productlist tableview vert Goals",
                    Icon = Icons.KnownIcon.PaperPlaneO,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListTablesVertGoals.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistFacets",
                    Title = "Productlist facets",
                    Icon = Icons.KnownIcon.LayerEdit,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListFacets.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistFacetsTop",
                    Title = "Productlist facets top",
                    Icon = Icons.KnownIcon.LayerEdit,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListFacetsTop.aspx")
                },
                new Node
                {
                    Id = "PCM-ListAutomation",
                    Title = "List automation dialog",
                    Icon = Icons.KnownIcon.SoundOutput,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListAutomation.aspx")
                },
                new Node
                {
                    Id = "PCM-Productlist",
                    Title = "Productlist",
                    Icon = Icons.KnownIcon.Comment,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMList.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductlistLang",
                    Title = "ProductlistLang",
                    Icon = Icons.KnownIcon.Comments,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMListLang.aspx")
                },
                new Node
                {
                    Id = "PCM-ProductEdit",
                    Title = "Simplifyed product edit",
                    Icon = Icons.KnownIcon.TextFont,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/PCMProductEdit.aspx")
                }
            };
        }

        /// <summary>
        /// Holds the children of ProductQueries: four leaf nodes with no DefaultAction, plus
        /// ProductSubQueries, which expands through its own branch in GetNodes.
        /// </summary>
        private IEnumerable<Node> GetProductQueriesNodes()
        {
            return new List<Node>()
            {
                new Node
                {
                    Id = "ProductQueries-One",
                    Title = "Products with no image",
                    Icon = Icons.KnownIcon.PaperPlane
                },
                new Node
                {
                    Id = "ProductQueries-Two",
                    Title = "All products from integration",
                    Icon = Icons.KnownIcon.PaperPlane
                },
                new Node
                {
                    Id = "ProductQueries-Three",
                    Title = "All cheap products < 10€",
                    Icon = Icons.KnownIcon.Repository
                },
                new Node
                {
                    Id = "ProductQueries-Four",
                    Title = "My custom query",
                    Icon = Icons.KnownIcon.Repository
                },
                new Node
                {
                    Id = "ProductSubQueries",
                    Title = "Queries before sale",
                    Icon = Icons.KnownIcon.Sitemap,
                    HasNodes = true
                },
            };
        }

        /// <summary>
        /// Forms the third tree level, under ProductSubQueries, and all three nodes are leaves with
        /// no DefaultAction.
        /// </summary>
        private IEnumerable<Node> GetProductQueriesSubNodes()
        {
            return new List<Node>()
            {
                new Node
                {
                    Id = "ProductSubQueries-MyLatest",
                    Title = "My work goals for integrated products",
                    Icon = Icons.KnownIcon.PaperPlane
                },
                new Node
                {
                    Id = "ProductSubQueries-NoImage",
                    Title = "Fix missing images",
                    Icon = Icons.KnownIcon.Repository
                },
                new Node
                {
                    Id = "ProductSubQueries-ReadyForPublish",
                    Title = "Translate to Danish",
                    Icon = Icons.KnownIcon.Repository
                }
            };
        }

        /// <summary>
        /// Holds the children of the SmartSearch node. Both DefaultActions open
        /// EditSmartSearch.aspx with CMD=ADD_SMART_SEARCH and differ only in the providerType query
        /// value.
        /// </summary>
        private IEnumerable<Node> GetSmartSearchesNodes()
        {
            return new List<Node>
            {
                new Node
                {
                    // HasNodes runs the smart-search lookup for the named provider each time this
                    // list is built, and is true only if it returns at least one entry. Title is
                    // the translated text for its key.
                    Id = "SMART_SEARCHES",
                    Title = Translator.Translate("SqlSmartSearchProvider"),
                    Icon = Icons.KnownIcon.Photo,
                    HasNodes = SmartSearch.SmartSearch.GetSmartSearchesByDataProvider("Dynamicweb.Modules.Searching.SmartSearch.UserProviderSmartSearch", false, -1).Any(),
                    HasActions = true,
                    DefaultAction = new OpenScreenAction("/Admin/Content/Management/SmartSearches/EditSmartSearch.aspx?CMD=ADD_SMART_SEARCH&calledFrom=userMgr&providerType=Dynamicweb.ConfigurableSqlProviderSmartSearch&config=Content")
                },
                new Node
                {
                    Id = "SmartSearch-LuceneSmartSearch",
                    Title = "Lucene Smart Search",
                    Icon = Icons.KnownIcon.KeyboardDown,
                    HasNodes = false,
                    DefaultAction = new OpenScreenAction("/Admin/Content/Management/SmartSearches/EditSmartSearch.aspx?CMD=ADD_SMART_SEARCH&calledFrom=userMgr&providerType=Dynamicweb.Indexing.Lucene.SmartSearch.LuceneProviderSmartSearch&config=Content")
                }
            };
        }

        /// <summary>
        /// Holds the children of ContentEdit. The first node opens the same page as ContentEdit's
        /// own DefaultAction.
        /// </summary>
        private IEnumerable<Node> GetContentNodes()
        {
            return new List<Node>()
            {
                new Node
                {
                    Id = "Content-ItemTypeParagraphList",
                    Title = "Item type paragraph list",
                    Icon = Icons.KnownIcon.RectangleList,
                    HasActions = true,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/ItemTypeParagraphList.aspx")
                },
                new Node
                {
                    Id = "Content-ItemTypeParagraphGrid",
                    Title = "Item type paragraph grid",
                    Icon = Icons.KnownIcon.AppleiOS,
                    HasNodes = false,
                    DefaultAction = new OpenScreenAction("/Admin/Examples/ItemTypeParagraphGrid.aspx")
                }
            };
        }

        /// <summary>
        /// As an explicit interface implementation, this method can be called only through an
        /// INavigator reference. It ignores path and requestParams and returns the same single
        /// action for every node.
        /// </summary>
        IEnumerable<Action> INavigator.GetActions(string path, IDictionary<string, string> requestParams)
        {
            var actions = new List<Action>();

            // Calls the controller's Test route, and on success shows a message with the text
            // "test".
            actions.Add(new AjaxAction
            {
                Icon = Icons.KnownIcon.ArrowAltUp,
                Title = "test",
                Url = "/Admin/Demo/test",
                OnSuccess = new ShowMessageAction("test")
            });

            return actions;
        }
    }
    
    /// <summary>
    /// Serves as the model for the Index and Workspace screens. The DemoViews chart widgets read
    /// LatestVisitorsCount and LatestVisitorsChartData through lambdas.
    /// </summary>
    public class DemoModel
    {
        public string Title { get; set; }
        public int LatestVisitorsCount { get; set; }
        public ChartData LatestVisitorsChartData { get; set; }
        public int LatestOrdersCount { get; set; }
        public ChartData LatestOrdersChartData { get; set; }
    }

    /// <summary>
    /// DemoPageModel and DemoAreaModel point at each other through Area and FirstPage, so a graph
    /// built from them can loop back on itself. Code that walks or serializes these models without
    /// tracking visited objects can recurse without end.
    /// </summary>
    public class DemoPageModel
    {
        public string Title { get; set; }
        public DemoAreaModel Area { get; set; }        
    }

    public class DemoAreaModel
    {
        public string Name { get; set; }
        public DemoPageModel FirstPage { get; set; }
    }

    /// <summary>
    /// Builds screen element trees in code with builder helpers typed on the model, one method per
    /// screen.
    /// </summary>
    public class DemoViews
    {
        /// <summary>
        /// Reuses the Workspace tree unchanged.
        /// </summary>
        public Element Index()
        {
            return Workspace();
        }

        public Element Workspace()
        {
            // Typing the factory on DemoModel lets the builders take strongly typed lambdas such
            // as model => model.LatestVisitorsCount.
            var factory = new ElementBuilderFactory<DemoModel>();
            // Adds cards in order, with column widths 4, 4, 4, then 3, 3, 3, 3, then 6, 6, then 2.
            // Three chart cards draw the same model data as pie, line and bar charts, while the
            // fourth loads from /Admin/Demo/VisitorsChart, so that route must keep returning data
            // in the chart shape. The list views get their data sources from
            // NavigatorController.NavigateUrl with "NewsFeed" and a DemoNewsFeed feed name. The
            // final card has only a width.
            return ScreenHelper.Screen(factory)
                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(4)
                    .SetTitle("Latest news")
                    .SetColor("blue")
                    .WithTeaser(TeaserHelper.Teaser(factory)))
                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(4)
                    .SetTitle("Shortcuts")
                    .WithDataListView(DataListViewHelper.DataListView(factory).SetDataSource(NavigatorController.NavigateUrl("NewsFeed", DemoNewsFeed.Feeds.Shortcuts.ToString()))))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(4)
                    .SetTitle("Latest available updates")
                    .SetColor("black")
                    .WithDataListView(DataListViewHelper.DataListView(factory).SetDataSource(NavigatorController.NavigateUrl("NewsFeed", DemoNewsFeed.Feeds.AvailableUpdates.ToString()))))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(3)
                    .WithChart(ChartHelper.Chart(factory).SetChartType(ChartType.PIE)
                        .SetTitle("Pie Chart: Latest Visitors")
                        .SetCount(model => model.LatestVisitorsCount)
                        .SetData(model => model.LatestVisitorsChartData))
                    )

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(3)
                    .WithChart(ChartHelper.Chart(factory)
                        .SetChartType(ChartType.LINE)
                        .SetTitle("Line Chart: Latest Visitors")
                        .SetCount(model => model.LatestVisitorsCount)
                        .SetData(model => model.LatestVisitorsChartData)))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(3)
                    .WithChart(ChartHelper.Chart(factory)
                        .SetChartType(ChartType.BAR)
                        .SetTitle("Bar Chart: Latest Visitors")
                        .SetCount(model => model.LatestVisitorsCount)
                        .SetData(model => model.LatestVisitorsChartData)))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(3)
                    .WithChart(ChartHelper.Chart(factory)
                        .SetDataSource("/Admin/Demo/VisitorsChart")))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(6)
                    .SetTitle("Latest work")
                    .WithDataListView(DataListViewHelper.DataListView(factory).SetDataSource(NavigatorController.NavigateUrl("NewsFeed", DemoNewsFeed.Feeds.LatestWork.ToString()))))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(6)
                    .SetTitle("Latest orders")
                    .SetColor("pink")
                    .WithDataListView(DataListViewHelper.DataListView(factory).SetDataSource(NavigatorController.NavigateUrl("NewsFeed", DemoNewsFeed.Feeds.LatestOrders.ToString()))))

                .WithWidgetCard(WidgetCardHelper.WidgetCard(factory)
                    .SetColumns(2))
                .Element;
        }

        public Element CyclicModelTest1()
        {
            // Builds one card with one section holding a text box bound to Title, so Area is never
            // read by this screen.
            var factory = new ElementBuilderFactory<DemoPageModel>();
            return ScreenHelper.Screen(factory)
                .WithCard(CardHelper.Card(factory)
                    .WithSection(SectionHelper.Section(factory)
                        .WithTextBox(model => model.Title)))
                .Element;
        }
    }
}
