/*
 * Maps each stored procedure enum member to the procedure name in the database, which
 * ProjectRequestService passes as the SqlCommand text with CommandType.StoredProcedure.
 */
namespace ProjectRequestTest.Core.DbContext
{
    public static class DbSpNameHelper
    {
        public static string ToName(this DbSpName option)
        {
            switch (option)
            {
                case DbSpName.ProjectRequestSave:
                    return "ProjectRequest_Save";
                case DbSpName.ProjectRequestLoadByIdentifier:
                    return "ProjectRequest_LoadByIdentifier";
            }
            // Any member without a case above falls back to its own enum name.
            return option.ToString();
        }
    }

    /// <summary>
    /// Database StoredProcedure Name
    /// </summary>
    public enum DbSpName
    {
        ProjectRequestSave = 0, ProjectRequestLoadByIdentifier
    }
}
