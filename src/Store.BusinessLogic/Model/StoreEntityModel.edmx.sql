-- SQLite schema of StoreEntityModel.edmx.
CREATE TABLE Products (
    Id integer PRIMARY KEY AUTOINCREMENT,
    Name nvarchar NOT NULL,
    Price decimal NOT NULL,
    UnitsInStock smallint NOT NULL
);

CREATE TABLE Customers (
    Id integer PRIMARY KEY AUTOINCREMENT,
    UserName nvarchar NOT NULL,
    Name nvarchar
);

CREATE TABLE Orders (
    Id integer PRIMARY KEY AUTOINCREMENT,
    Quantity smallint NOT NULL,
    DateCreated datetime NOT NULL,
    IsProcessed bit NOT NULL,
    Customer_Id integer NOT NULL REFERENCES Customers (Id),
    Product_Id integer NOT NULL REFERENCES Products (Id)
);
