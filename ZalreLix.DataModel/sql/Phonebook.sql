-- The Phonebook database on SQL Server. Every running copy registers its user and host
-- (DataManager.RegisterComputer runs RegisterHost); Connect reads a colleague's current host
-- from Hosts joined to Users (DataManager.GetIPAddressForUsername).

CREATE TABLE Users (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Username nvarchar(256) NOT NULL UNIQUE
);
GO

CREATE TABLE Hosts (
    UserID int NOT NULL REFERENCES Users (ID),
    MachineID nvarchar(256) NOT NULL,
    DateCreated datetime NOT NULL DEFAULT GETDATE(),
    DateModified datetime NULL,
    PRIMARY KEY (UserID, MachineID)
);
GO

-- Adds the user when new, then marks this host as current for the user: DateModified on the
-- existing row, or a new row.
CREATE PROCEDURE RegisterHost
    @Username nvarchar(256),
    @MachineID nvarchar(256)
AS
BEGIN
    SET NOCOUNT ON;

    IF NOT EXISTS (SELECT 1 FROM Users WHERE Username = @Username)
        INSERT INTO Users (Username) VALUES (@Username);

    DECLARE @UserID int = (SELECT ID FROM Users WHERE Username = @Username);

    UPDATE Hosts SET DateModified = GETDATE() WHERE UserID = @UserID AND MachineID = @MachineID;
    IF @@ROWCOUNT = 0
        INSERT INTO Hosts (UserID, MachineID, DateCreated) VALUES (@UserID, @MachineID, GETDATE());
END
GO
