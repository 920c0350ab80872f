-- Schema of Data\Data.mdb, applied by DataUtil.OpenAppConnection when the file is missing.
-- Each table holds exactly the columns that DataUtil reads and writes.
CREATE TABLE QueryGroup (
    QueryGroupID INTEGER PRIMARY KEY AUTOINCREMENT,
    SearchCriteria TEXT,
    QueryString TEXT,
    Sites TEXT,
    Priority INTEGER,
    Category TEXT
);

CREATE TABLE Query (
    QueryID INTEGER PRIMARY KEY AUTOINCREMENT,
    Url TEXT,
    Priority INTEGER,
    SearchCriteria TEXT,
    Interval INTEGER NOT NULL,
    MaxResults INTEGER NOT NULL,
    QueryGroupID INTEGER NOT NULL REFERENCES QueryGroup(QueryGroupID) ON DELETE CASCADE,
    SiteID INTEGER NOT NULL,
    Category TEXT
);

CREATE TABLE Vehicle (
    VehicleID INTEGER PRIMARY KEY AUTOINCREMENT,
    VehicleOriginalID TEXT,
    Make TEXT,
    Price TEXT,
    Description TEXT,
    DetailLink TEXT,
    PictureLink TEXT,
    DateAdded INTEGER NOT NULL,
    VehicleTypeID INTEGER,
    QueryID INTEGER NOT NULL REFERENCES Query(QueryID) ON DELETE CASCADE,
    Hidden BOOLEAN NOT NULL DEFAULT 0
);
CREATE INDEX IX_Vehicle_QueryID ON Vehicle(QueryID, VehicleOriginalID);

CREATE TABLE VehicleDetail (
    VehicleDetailID INTEGER PRIMARY KEY AUTOINCREMENT,
    VehicleID INTEGER NOT NULL REFERENCES Vehicle(VehicleID) ON DELETE CASCADE,
    Contact TEXT
);

CREATE TABLE VehicleDetailSection (
    VehicleDetailSectionID INTEGER PRIMARY KEY AUTOINCREMENT,
    VehicleDetailID INTEGER NOT NULL REFERENCES VehicleDetail(VehicleDetailID) ON DELETE CASCADE,
    Name TEXT
);

CREATE TABLE VehicleDetailSectionDetail (
    VehicleDetailSectionDetailID INTEGER PRIMARY KEY AUTOINCREMENT,
    VehicleDetailSectionID INTEGER NOT NULL REFERENCES VehicleDetailSection(VehicleDetailSectionID) ON DELETE CASCADE,
    LanguageID INTEGER NOT NULL,
    Name TEXT,
    Value TEXT
);

CREATE TABLE VehicleDetailPicture (
    VehicleDetailPictureID INTEGER PRIMARY KEY AUTOINCREMENT,
    VehicleDetailID INTEGER NOT NULL REFERENCES VehicleDetail(VehicleDetailID) ON DELETE CASCADE,
    Url TEXT
);
