using System;
using System.Data.SqlClient;
using ProjectRequestTest.Core.Enums;
using Xunit;

namespace ProjectRequestTest.Core.Tests
{
    public class ProjectRequestServiceTests
    {
        static ProjectRequestServiceTests()
        {
            // A static constructor runs once for the type, so the listener starts only once;
            // starting again on the same port would fail.
            SqlServerStub.Program.Start(14331);
        }

        readonly ProjectRequestService service = new ProjectRequestService();

        public ProjectRequestServiceTests()
        {
            // xUnit creates a new instance for each test, so every test gets a fresh HttpContext.
            HelpersTests.SetRequest("");
        }

        static ProjectRequestItem NewItem()
        {
            // PhoneNumber and Description stay null. The random identifier makes collisions
            // between tests in the shared table unlikely but not impossible.
            return new ProjectRequestItem { Identifier = Helpers.GenerateNumericCode(), ClientName = "Jane Doe", Email = "jane@example.com", ProjectType = ProjectType.Constructing };
        }

        [Fact]
        public void SavedRequestLoadsWithEveryField()
        {
            ProjectRequestItem item = NewItem();
            item.PhoneNumber = "+1 555 0100";
            // 5000 characters are 10000 bytes in UTF-16, which is more than one 4088-byte packet,
            // so the loaded row's reply spans several packets.
            item.Description = "A house, " + new string('x', 5000);
            int id = service.Create(item);

            ProjectRequestItem loaded = service.GetRequestByIdentifier((int)item.Identifier);
            Assert.Equal(id, loaded.Id);
            Assert.Equal(item.Identifier, loaded.Identifier);
            Assert.Equal(item.ClientName, loaded.ClientName);
            Assert.Equal(item.Email, loaded.Email);
            Assert.Equal(item.PhoneNumber, loaded.PhoneNumber);
            Assert.Equal(ProjectType.Constructing, loaded.ProjectType);
            Assert.Equal(item.Description, loaded.Description);
            Assert.Equal("127.0.0.1", loaded.UserIP);
            Assert.InRange(loaded.DateCreated, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void OptionalFieldsLoadAsNull()
        {
            ProjectRequestItem item = NewItem();
            service.Create(item);

            ProjectRequestItem loaded = service.GetRequestByIdentifier((int)item.Identifier);
            Assert.Null(loaded.PhoneNumber);
            Assert.Null(loaded.Description);
        }

        [Fact]
        public void UnknownIdentifierLoadsNull()
        {
            // 16777216 is one above the largest identifier GenerateNumericCode returns, so no test
            // can have saved it.
            Assert.Null(service.GetRequestByIdentifier(16777216));
        }

        [Fact]
        public void SavingAnIdentifierTwiceThrows()
        {
            ProjectRequestItem item = NewItem();
            service.Create(item);
            // The server answers the second save with a class-16 error, and SqlClient turns that
            // into a SqlException.
            Assert.Throws<SqlException>(() => service.Create(item));
        }
    }
}
