// Stand-in for the host platform's data: its SQL Server database is replaced by one SQLite file,
// named by the DEMO_DATABASE environment variable, and the smart searches, visitor statistics,
// orders and paragraphs that the add-in reads come from that file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using Dynamicweb.Core.UI.Icons;
using Dynamicweb.Environment;
using Dynamicweb.Extensibility;
using Microsoft.Data.Sqlite;
using Stubs;

namespace Stubs
{
    public static class StandInDatabase
    {
        public const string Setting = "DEMO_DATABASE";

        public static SqliteConnection Open()
        {
            var path = System.Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException($"Set {Setting} to the stand-in database's file.");
            }

            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            connection.Open();
            using (var schema = new StreamReader(typeof(StandInDatabase).Assembly.GetManifestResourceStream("schema.sql")))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = schema.ReadToEnd();
                command.ExecuteNonQuery();
            }

            return connection;
        }

        public static List<T> Read<T>(string sql, Func<SqliteDataReader, T> readRow, params SqliteParameter[] parameters)
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Parameters.AddRange(parameters);
                using (var reader = command.ExecuteReader())
                {
                    var rows = new List<T>();
                    while (reader.Read())
                    {
                        rows.Add(readRow(reader));
                    }

                    return rows;
                }
            }
        }
    }
}

namespace Dynamicweb.SmartSearch
{
    public class SmartSearch
    {
        // A top of -1 is SQLite's "no limit".
        public static IEnumerable<string> GetSmartSearchesByDataProvider(string providerType, bool ignoreCase, int top)
        {
            var sql = "SELECT Name FROM SmartSearches WHERE ProviderType = @providerType" + (ignoreCase ? " COLLATE NOCASE" : "") + " LIMIT @top";
            return StandInDatabase.Read(sql, row => row.GetString(0), new SqliteParameter("@providerType", providerType), new SqliteParameter("@top", top));
        }
    }
}

namespace Dynamicweb.Analytics.Leads.LeadsStatistic
{
    public class LeadsStatistic
    {
        public static LeadsStatistic Statistics { get; } = new LeadsStatistic();

        public VisitorsQueryResult GetQuery(NameValueCollection parameters)
        {
            var filters = new NameValueCollection(parameters);
            var periodFrom = DateTime.Parse(filters["PeriodFrom"], ExecutingContext.GetCulture(false));
            filters.Remove("PeriodFrom");
            return new VisitorsQueryResult { Query = new VisitorsQuery { PeriodFrom = periodFrom }, UnprocessedFilters = filters };
        }

        // The stand-in's visitors have no other criteria, so the unprocessed filters select nothing.
        public VisitorsResult GetVisitors(VisitorsQuery query, NameValueCollection unprocessedFilters)
        {
            var visitors = StandInDatabase.Read("SELECT LastVisit FROM Visitors WHERE LastVisit >= @periodFrom", row => new Visitor { LastVisit = new Visit { TimeStamp = row.GetDateTime(0) } }, new SqliteParameter("@periodFrom", query.PeriodFrom));
            return new VisitorsResult { Total = visitors.Count, Visitors = visitors };
        }
    }

    public class VisitorsQueryResult
    {
        public VisitorsQuery Query { get; set; }
        public NameValueCollection UnprocessedFilters { get; set; }
    }

    public class VisitorsQuery
    {
        public DateTime PeriodFrom { get; set; }
    }

    public class VisitorsResult
    {
        public int Total { get; set; }
        public List<Visitor> Visitors { get; set; }
    }

    public class Visitor
    {
        public Visit LastVisit { get; set; }
    }

    public class Visit
    {
        public DateTime TimeStamp { get; set; }
    }
}

namespace Dynamicweb.Ecommerce.Orders
{
    public class OrderCollection : List<Order>
    {
        // SQLite stands in for SQL Server: T-SQL's "SELECT TOP n ..." becomes "SELECT ... LIMIT n".
        public void Load(string sql)
        {
            sql = Regex.Replace(sql, @"^(\s*SELECT\s+)TOP\s+(\d+)\s+(.*)$", "$1$3 LIMIT $2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            AddRange(StandInDatabase.Read(sql, row => new Order
            {
                Id = row.GetString(row.GetOrdinal("OrderId")),
                Modified = row.GetDateTime(row.GetOrdinal("OrderModified")),
                TotalPriceFormatted = row.GetDouble(row.GetOrdinal("OrderTotalPrice")).ToString("N2")
            }));
        }
    }

    public class Order
    {
        public string Id { get; set; }
        public string TotalPriceFormatted { get; set; }
        public DateTime Modified { get; set; }
    }
}

namespace Dynamicweb.Extensibility
{
    public class ServiceLocator
    {
        public static ServiceLocator Current { get; } = new ServiceLocator();
    }
}

namespace Dynamicweb.Content
{
    public static class Extensions
    {
        // The stand-in's locator holds no services: every paragraph service reads the one database.
        public static ParagraphService GetParagraphService(ServiceLocator locator)
        {
            return new ParagraphService();
        }
    }

    public class ParagraphService
    {
        public IEnumerable<Paragraph> GetLatestModifiedParagraphs(int count)
        {
            return StandInDatabase.Read("SELECT ParagraphId, PageId, Header, Icon, LastModifiedAt FROM Paragraphs ORDER BY LastModifiedAt DESC LIMIT @count", row => new Paragraph
            {
                ID = row.GetInt32(0),
                PageID = row.GetInt32(1),
                Header = row.GetString(2),
                Icon = (KnownIcon)Enum.Parse(typeof(KnownIcon), row.GetString(3)),
                Audit = new Audit { LastModifiedAt = row.GetDateTime(4) }
            }, new SqliteParameter("@count", count));
        }
    }

    public class Paragraph
    {
        public int ID { get; set; }
        public int PageID { get; set; }
        public KnownIcon Icon { get; set; }
        public string Header { get; set; }
        public Audit Audit { get; set; }
    }

    public class Audit
    {
        public DateTime LastModifiedAt { get; set; }
    }
}
