/*
 * Maps ProjectRequest table column enum members to the column names that GetRequestByIdentifier
 * uses to index the data reader, so a renamed column needs only its case here changed.
 */
namespace ProjectRequestTest.Core.DbContext
{
    public static class TableProjectRequestHelper
    {
        public static string ToName(this TableProjectRequest option)
        {
            switch (option)
            {
                // ROWID is the one member whose column name differs from its enum name.
                case TableProjectRequest.ROWID:
                    return "RequestId";
                case TableProjectRequest.ClientName:
                    return "ClientName";
                case TableProjectRequest.Email:
                    return "Email";
                case TableProjectRequest.PhoneNumber:
                    return "PhoneNumber";
                case TableProjectRequest.ProjectType:
                    return "ProjectType";
                case TableProjectRequest.Description:
                    return "Description";
                case TableProjectRequest.UserIP:
                    return "UserIP";
                case TableProjectRequest.DateCreated:
                    return "DateCreated";
            }
            // Identifier has no case, so it reaches this fallback and yields "Identifier"; any
            // member added without a case also falls back to its own name.
            return option.ToString();
        }
    }

    /// <summary>
    /// Database Table ProjectRequest
    /// </summary>
    public enum TableProjectRequest
    {
        ROWID = 0,
        Identifier,
        ClientName,
        Email,
        PhoneNumber,
        ProjectType,
        Description,
        UserIP,
        DateCreated
    }
}
