CREATE TABLE ProjectRequest (
    RequestId INT NOT NULL PRIMARY KEY,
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
    INSERT INTO ProjectRequest (RequestId, ClientName, Email, PhoneNumber, ProjectType, Description, UserIP)
    VALUES (@Identifier, @ClientName, @Email, @PhoneNumber, @ProjectType, @Description, @UserIP)
    SET @NewItemID = @Identifier
GO

CREATE PROCEDURE ProjectRequest_LoadByIdentifier
    @Identifier INT
AS
    SELECT * FROM ProjectRequest WHERE RequestId = @Identifier
GO
