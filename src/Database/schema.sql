-- The tracker's database on PostgreSQL: tables, seed rows and one function per procedure that
-- DBService calls. Npgsql calls each as SELECT * FROM dbo.Proc...("Name" := value), so the
-- parameters keep DBService's names in quotes. Safe to run again.

CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE IF NOT EXISTS dbo.Users (
	UserID serial PRIMARY KEY,
	Email text NOT NULL UNIQUE,
	Password text NOT NULL,
	SessionKey text
);

CREATE TABLE IF NOT EXISTS dbo.Portfolios (
	PortfolioID serial PRIMARY KEY,
	UserID int NOT NULL REFERENCES dbo.Users,
	Name text NOT NULL,
	Note text
);

CREATE TABLE IF NOT EXISTS dbo.Currencies (
	CurrencyID int PRIMARY KEY,
	Name text NOT NULL,
	Tag text NOT NULL,
	Active boolean NOT NULL,
	IsCrypto boolean NOT NULL
);

CREATE TABLE IF NOT EXISTS dbo.TransactionTypes (
	TransactionTypeID int PRIMARY KEY,
	Name text NOT NULL
);

CREATE TABLE IF NOT EXISTS dbo.Fees (
	FeeID serial PRIMARY KEY,
	CurrencyID int NOT NULL REFERENCES dbo.Currencies,
	Price numeric NOT NULL
);

CREATE TABLE IF NOT EXISTS dbo.Transactions (
	TransactionID serial PRIMARY KEY,
	PortfolioID int NOT NULL REFERENCES dbo.Portfolios,
	CryptoCurrencyID int NOT NULL REFERENCES dbo.Currencies,
	RealCurrencyID int NOT NULL REFERENCES dbo.Currencies,
	Date timestamp NOT NULL,
	Amount numeric NOT NULL,
	Price numeric NOT NULL,
	FeeID int NOT NULL REFERENCES dbo.Fees,
	Note text,
	TransactionTypeID int NOT NULL REFERENCES dbo.TransactionTypes
);

INSERT INTO dbo.Currencies (CurrencyID, Name, Tag, Active, IsCrypto) VALUES
	(1, 'Americký dolar', 'USD', true, false),
	(2, 'Česká koruna', 'CZK', true, false),
	(3, 'Euro dolar', 'EUR', true, false),
	(4, 'Bitcoin', 'BTC', true, true),
	(5, 'Ethereum', 'ETH', true, true),
	(6, 'Tether', 'USDT', true, true),
	(7, 'Cardano', 'ADA', true, true),
	(8, 'Dogecoin', 'DOGE', true, true)
ON CONFLICT DO NOTHING;

INSERT INTO dbo.TransactionTypes (TransactionTypeID, Name) VALUES
	(1, 'Nákup'),
	(2, 'Prodej')
ON CONFLICT DO NOTHING;

-- User

CREATE OR REPLACE FUNCTION dbo.ProcUserInsert("Email" text, "Password" text) RETURNS void
LANGUAGE sql AS $$
	INSERT INTO dbo.Users (Email, Password) VALUES ("Email", "Password");
$$;

CREATE OR REPLACE FUNCTION dbo.ProcUser("Email" text)
RETURNS TABLE (UserID int, Email text, Password text)
LANGUAGE sql AS $$
	SELECT u.UserID, u.Email, u.Password FROM dbo.Users u WHERE u.Email = "Email";
$$;

CREATE OR REPLACE FUNCTION dbo.ProcSessionUpdate("UserID" int, "SessionKey" text) RETURNS void
LANGUAGE sql AS $$
	UPDATE dbo.Users SET SessionKey = "SessionKey" WHERE UserID = "UserID";
$$;

-- The user's ID only when the session key is the one stored last.
CREATE OR REPLACE FUNCTION dbo.ProcUserSession("UserID" int, "SessionKey" text)
RETURNS TABLE (UserID int)
LANGUAGE sql AS $$
	SELECT u.UserID FROM dbo.Users u WHERE u.UserID = "UserID" AND u.SessionKey = "SessionKey";
$$;

-- Portfolio

CREATE OR REPLACE FUNCTION dbo.ProcPortfolios("UserID" int)
RETURNS TABLE (PortfolioID int, Name text, Note text)
LANGUAGE sql AS $$
	SELECT p.PortfolioID, p.Name, p.Note FROM dbo.Portfolios p WHERE p.UserID = "UserID" ORDER BY p.PortfolioID;
$$;

CREATE OR REPLACE FUNCTION dbo.ProcPortfolioInsert("Name" text, "Note" text, "UserID" int) RETURNS int
LANGUAGE sql AS $$
	INSERT INTO dbo.Portfolios (Name, Note, UserID) VALUES ("Name", "Note", "UserID") RETURNING PortfolioID;
$$;

CREATE OR REPLACE FUNCTION dbo.ProcPortfolioUpdate("PortfolioID" int, "Name" text, "Note" text) RETURNS void
LANGUAGE sql AS $$
	UPDATE dbo.Portfolios SET Name = "Name", Note = "Note" WHERE PortfolioID = "PortfolioID";
$$;

-- Takes the portfolio's transactions and their fees with it.
CREATE OR REPLACE FUNCTION dbo.ProcPortfolioDelete("PortfolioID" int) RETURNS void
LANGUAGE sql AS $$
	WITH deleted AS (DELETE FROM dbo.Transactions WHERE PortfolioID = "PortfolioID" RETURNING FeeID)
	DELETE FROM dbo.Fees WHERE FeeID IN (SELECT FeeID FROM deleted);
	DELETE FROM dbo.Portfolios WHERE PortfolioID = "PortfolioID";
$$;

-- Currency and transaction type

CREATE OR REPLACE FUNCTION dbo.ProcCurrencies()
RETURNS TABLE (CurrencyID int, Name text, Tag text, Active boolean, IsCrypto boolean)
LANGUAGE sql AS $$
	SELECT c.CurrencyID, c.Name, c.Tag, c.Active, c.IsCrypto FROM dbo.Currencies c ORDER BY c.CurrencyID;
$$;

CREATE OR REPLACE FUNCTION dbo.ProcTransactionTypes()
RETURNS TABLE (TransactionTypeID int, Name text)
LANGUAGE sql AS $$
	SELECT t.TransactionTypeID, t.Name FROM dbo.TransactionTypes t ORDER BY t.TransactionTypeID;
$$;

-- Fee

CREATE OR REPLACE FUNCTION dbo.ProcFeeInsert("CurrencyID" int, "Price" numeric) RETURNS int
LANGUAGE sql AS $$
	INSERT INTO dbo.Fees (CurrencyID, Price) VALUES ("CurrencyID", "Price") RETURNING FeeID;
$$;

CREATE OR REPLACE FUNCTION dbo.ProcFeeUpdate("FeeID" int, "CurrencyID" int, "Price" numeric) RETURNS void
LANGUAGE sql AS $$
	UPDATE dbo.Fees SET CurrencyID = "CurrencyID", Price = "Price" WHERE FeeID = "FeeID";
$$;

CREATE OR REPLACE FUNCTION dbo.ProcFee("FeeID" int)
RETURNS TABLE (FeeID int, CurrencyID int, Price numeric)
LANGUAGE sql AS $$
	SELECT f.FeeID, f.CurrencyID, f.Price FROM dbo.Fees f WHERE f.FeeID = "FeeID";
$$;

-- Transaction

CREATE OR REPLACE FUNCTION dbo.ProcTransactionInsert("PortfolioID" int, "CryptoCurrencyID" int, "Note" text,
	"RealCurrencyID" int, "Amount" numeric, "Price" numeric, "TransactionTypeID" int, "FeeID" int, "Date" timestamp)
RETURNS int
LANGUAGE sql AS $$
	INSERT INTO dbo.Transactions (PortfolioID, CryptoCurrencyID, Note, RealCurrencyID, Amount, Price, TransactionTypeID, FeeID, Date)
	VALUES ("PortfolioID", "CryptoCurrencyID", "Note", "RealCurrencyID", "Amount", "Price", "TransactionTypeID", "FeeID", "Date")
	RETURNING TransactionID;
$$;

CREATE OR REPLACE FUNCTION dbo.ProcTransactionUpdate("PortfolioID" int, "CryptoCurrencyID" int, "Note" text,
	"RealCurrencyID" int, "Amount" numeric, "Price" numeric, "TransactionTypeID" int, "FeeID" int, "Date" timestamp,
	"TransactionID" int)
RETURNS void
LANGUAGE sql AS $$
	UPDATE dbo.Transactions SET PortfolioID = "PortfolioID", CryptoCurrencyID = "CryptoCurrencyID", Note = "Note",
		RealCurrencyID = "RealCurrencyID", Amount = "Amount", Price = "Price", TransactionTypeID = "TransactionTypeID",
		FeeID = "FeeID", Date = "Date"
	WHERE TransactionID = "TransactionID";
$$;

-- Takes the transaction's fee with it.
CREATE OR REPLACE FUNCTION dbo.ProcTransactionDelete("TransactionID" int) RETURNS void
LANGUAGE sql AS $$
	WITH deleted AS (DELETE FROM dbo.Transactions WHERE TransactionID = "TransactionID" RETURNING FeeID)
	DELETE FROM dbo.Fees WHERE FeeID IN (SELECT FeeID FROM deleted);
$$;

CREATE OR REPLACE FUNCTION dbo.ProcTransactions("PortfolioID" int)
RETURNS TABLE (TransactionID int, CryptoCurrencyID int, RealCurrencyID int, Date timestamp, Amount numeric,
	Price numeric, FeeID int, Note text, TransactionTypeID int, PortfolioID int)
LANGUAGE sql AS $$
	SELECT t.TransactionID, t.CryptoCurrencyID, t.RealCurrencyID, t.Date, t.Amount, t.Price, t.FeeID, t.Note,
		t.TransactionTypeID, t.PortfolioID
	FROM dbo.Transactions t WHERE t.PortfolioID = "PortfolioID" ORDER BY t.TransactionID;
$$;
