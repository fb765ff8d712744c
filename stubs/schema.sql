-- Stand-in for the host platform's SQL Server database: the tables that the add-in and the
-- stand-ins read, created in the SQLite file when it is new.
CREATE TABLE IF NOT EXISTS SmartSearches (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, ProviderType TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS Visitors (Id INTEGER PRIMARY KEY, LastVisit TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS EcomOrders (OrderId TEXT PRIMARY KEY, OrderComplete INTEGER NOT NULL, OrderModified TEXT NOT NULL, OrderTotalPrice REAL NOT NULL);
CREATE TABLE IF NOT EXISTS Paragraphs (ParagraphId INTEGER PRIMARY KEY, PageId INTEGER NOT NULL, Header TEXT NOT NULL, Icon TEXT NOT NULL, LastModifiedAt TEXT NOT NULL);
