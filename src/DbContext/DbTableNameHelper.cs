/*
 * Maps table enum members to table names; every member, ProjectRequest included, reaches the
 * shared default branch and resolves to its own enum name.
 */
namespace ProjectRequestTest.Core.DbContext
{
    public static class DbTableNameHelper
    {
        public static string ToName(this DbTableName option)
        {
            switch (option)
            {
                case DbTableName.ProjectRequest:
                default:
                    return option.ToString();
            }
        }

    }

    /// <summary>
    /// Database Table Name
    /// </summary>
    public enum DbTableName
    {
        ProjectRequest = 0
    }
}
