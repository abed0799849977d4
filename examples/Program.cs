/*
 * Runs one project request through ProjectRequestService from the command line. It first builds an
 * HttpContext whose query string is args[0], so that Helpers can read "id" as a web form would. If
 * no natural number is found there, it validates the email, saves a new request built from args[1]
 * to args[5], and takes its generated identifier. It then loads the request by that identifier and
 * prints each public property, returning 1 on a bad email or a missing request.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using ProjectRequestTest.Core;
using ProjectRequestTest.Core.Enums;

namespace ProjectRequestExample
{
    /// <summary>
    /// Saves and loads a project request as the web form would; it does the web host's part itself.
    /// Load: "id=IDENTIFIER". Save: "" CLIENTNAME EMAIL PHONE PROJECTTYPE DESCRIPTION
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            _ = Properties.ConnectionString; // read before System.Web takes over the configuration
            // This must run before Helpers.GetVar or the service reads the request; page output
            // goes to TextWriter.Null, so nothing is written.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Directory.GetCurrentDirectory(), "default.aspx", args[0], TextWriter.Null));
            ProjectRequestService service = new ProjectRequestService();
            // A missing or non-numeric id gives 0, so "id=abc" takes the save path just as an
            // empty query does.
            int identifier = Helpers.GetVar("id");
            if (identifier == 0)
            {
                if (!Helpers.ValidateEmail(args[2]))
                {
                    Console.WriteLine("Invalid email: " + args[2]);
                    return 1;
                }
                ProjectRequestItem item = new ProjectRequestItem
                {
                    Identifier = Helpers.GenerateNumericCode(),
                    ClientName = args[1],
                    Email = args[2],
                    PhoneNumber = args[3],
                    ProjectType = EnumHelper<ProjectType>.Parse(args[4]),
                    Description = args[5]
                };
                Console.WriteLine("Saved request " + service.Create(item));
                // GenerateNumericCode yields at most 16777215, so the cast to int cannot overflow.
                identifier = (int)item.Identifier;
            }
            ProjectRequestItem request = service.GetRequestByIdentifier(identifier);
            if (request == null)
            {
                Console.WriteLine("There is no request " + identifier);
                return 1;
            }
            foreach (var property in typeof(ProjectRequestItem).GetProperties())
                Console.WriteLine(property.Name + ": " + property.GetValue(request));
            return 0;
        }
    }
}
