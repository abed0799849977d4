CREATE TABLE ProjectRequest (
    RequestId INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Identifier INT NOT NULL UNIQUE,
    ClientName NVARCHAR(MAX) NULL,
    Email NVARCHAR(MAX) NULL,
    PhoneNumber VARCHAR(MAX) NULL,
    ProjectType VARCHAR(MAX) NULL,
    Description NVARCHAR(MAX) NULL,
    UserIP VARCHAR(MAX) NULL,
    DateCreated DATETIME NOT NULL DEFAULT GETDATE()
)
GO

CREATE PROCEDURE ProjectRequest_Save
    @Identifier INT,
    @ClientName NVARCHAR(MAX) = NULL,
    @Email NVARCHAR(MAX) = NULL,
    @PhoneNumber VARCHAR(MAX) = NULL,
    @ProjectType VARCHAR(MAX) = NULL,
    @Description NVARCHAR(MAX) = NULL,
    @UserIP VARCHAR(MAX) = NULL,
    @NewItemID INT OUTPUT
AS
    INSERT INTO ProjectRequest (Identifier, ClientName, Email, PhoneNumber, ProjectType, Description, UserIP)
    VALUES (@Identifier, @ClientName, @Email, @PhoneNumber, @ProjectType, @Description, @UserIP)
    SET @NewItemID = SCOPE_IDENTITY()
GO

CREATE PROCEDURE ProjectRequest_LoadByIdentifier
    @Identifier INT
AS
    SELECT * FROM ProjectRequest WHERE Identifier = @Identifier
GO
