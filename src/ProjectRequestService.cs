/*
 * Saves and loads project requests through two stored procedures whose names come from DbSpName.
 * Create fills the save procedure's parameters from an item and the current request's address,
 * runs it through DataAccessService.ExecuteSQL and returns the new row id from an output
 * parameter. GetRequestByIdentifier runs the load procedure and maps the first row to an item by
 * the column names from TableProjectRequest.
 */
using ProjectRequestTest.Core.DbContext;
using ProjectRequestTest.Core.Enums;
using System;
using System.Data;
using System.Data.SqlClient;

namespace ProjectRequestTest.Core
{
    public interface IProjectRequestService
    {
        int Create(ProjectRequestItem item);
        ProjectRequestItem GetRequestByIdentifier(int identifier);
    }

    public class ProjectRequestService : IProjectRequestService
    {
        /// <summary>
        /// Create ProjectRequestItem
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Create(ProjectRequestItem item)
        {
            // This connection is disposed at the end of the block; the command itself runs on a
            // separate connection that ExecuteSQL opens and closes.
            using (DataAccessService.SqlConn())
            {
                SqlCommand cmd = new SqlCommand(DbSpName.ProjectRequestSave.ToName());
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Identifier", SqlDbType.Int).Value = item.Identifier;
                cmd.Parameters.Add("@ClientName", SqlDbType.NVarChar).Value = item.ClientName;
                cmd.Parameters.Add("@Email", SqlDbType.NVarChar).Value = item.Email;
                cmd.Parameters.Add("@PhoneNumber", SqlDbType.VarChar).Value = item.PhoneNumber;
                // The project type goes in as its enum name, for example Blog as "Blog", and
                // GetRequestByIdentifier parses that name back.
                cmd.Parameters.Add("@ProjectType", SqlDbType.VarChar).Value = item.ProjectType.ToString();
                cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = item.Description;
                // The address comes from the current HTTP request, not from item.UserIP; item.Id
                // and item.DateCreated are not sent either.
                cmd.Parameters.Add("@UserIP", SqlDbType.VarChar).Value = Helpers.GetUserIP();
                // The procedure writes the new row id here, and its value can be read only after
                // the command has run.
                SqlParameter newId = cmd.Parameters.Add("@NewItemID", SqlDbType.Int);
                newId.Direction = ParameterDirection.Output;

                DataAccessService.ExecuteSQL(cmd);
                return Convert.ToInt32(newId.Value);
            }
        }

        public ProjectRequestItem GetRequestByIdentifier(int identifier)
        {
            ProjectRequestItem result = null;
            using (SqlConnection conn = DataAccessService.SqlConn())
            {
                SqlCommand cmd = new SqlCommand(DbSpName.ProjectRequestLoadByIdentifier.ToName(), conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Identifier", SqlDbType.Int).Value = identifier;

                SqlDataReader dr = cmd.ExecuteReader();
                // Only the first row is read; when there is no row or its RequestId is null,
                // result stays null.
                if (dr.Read() && dr[TableProjectRequest.ROWID.ToName()] != DBNull.Value)
                {
                    result = new ProjectRequestItem();

                    result.Id = Convert.ToInt32(dr[TableProjectRequest.ROWID.ToName()]);
                    // The column name here comes from the Identifier fallback in
                    // TableProjectRequestHelper.
                    result.Identifier = Convert.ToInt32(dr[TableProjectRequest.Identifier.ToName()]);
                    // Each null column leaves its property at the default: strings stay null,
                    // ProjectType stays Custom, which is 0, and DateCreated stays
                    // DateTime.MinValue.
                    if (dr[TableProjectRequest.ClientName.ToName()] != DBNull.Value)
                        result.ClientName = dr[TableProjectRequest.ClientName.ToName()].ToString();
                    if (dr[TableProjectRequest.Email.ToName()] != DBNull.Value)
                        result.Email = dr[TableProjectRequest.Email.ToName()].ToString();
                    if (dr[TableProjectRequest.PhoneNumber.ToName()] != DBNull.Value)
                        result.PhoneNumber = dr[TableProjectRequest.PhoneNumber.ToName()].ToString();
                    if (dr[TableProjectRequest.ProjectType.ToName()] != DBNull.Value)
                        result.ProjectType = EnumHelper<ProjectType>.Parse(dr[TableProjectRequest.ProjectType.ToName()].ToString());
                    if (dr[TableProjectRequest.Description.ToName()] != DBNull.Value)
                        result.Description = dr[TableProjectRequest.Description.ToName()].ToString();
                    if (dr[TableProjectRequest.UserIP.ToName()] != DBNull.Value)
                        result.UserIP = dr[TableProjectRequest.UserIP.ToName()].ToString();
                    if (dr[TableProjectRequest.DateCreated.ToName()] != DBNull.Value)
                        result.DateCreated = Convert.ToDateTime(dr[TableProjectRequest.DateCreated.ToName()]);
                }
            }
            // Callers must handle null when no request matches the identifier.
            return result;
        }
    }
}
