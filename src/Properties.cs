using System.Configuration;

namespace ProjectRequestTest.Core
{
    /// <summary>
    /// All settings variables must be declared here
    /// This class must not contain any logic.
    /// </summary>
    public class Properties
    {
        /// <summary>
        /// Read once when the class is first used; a missing ProjectRequestTestDb entry makes that
        /// first use throw.
        /// </summary>
        public static string ConnectionString = ConfigurationManager.ConnectionStrings["ProjectRequestTestDb"].ConnectionString;
    }
}
