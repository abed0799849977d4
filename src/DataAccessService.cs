using System.Data;
using System.Data.SqlClient;

namespace ProjectRequestTest.Core
{
    /// <summary>
    /// Implemented explicitly by DataAccessService, which forwards each member to its static
    /// counterpart.
    /// </summary>
    public interface IDataAccessService
    {
        SqlConnection SqlConn();
        void ExecuteSQL(SqlCommand cmd);
    }

    /// <summary>
    /// Service which primarily deals with accessing data from the data storage.
    /// It manages the connections to the data source to await requests from the ProjectRequestTest.Core classes.
    /// </summary>
    public class DataAccessService : IDataAccessService
    {
        /// <summary>
        /// Gets an active SqlConnection to the data store.
        /// </summary>
        /// <returns>An active SqlConnection object</returns>
        public static SqlConnection SqlConn()
        {
            // Every call creates and opens a new connection; the caller owns it and must close or
            // dispose it.
            SqlConnection conn = new SqlConnection(Properties.ConnectionString);
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            return conn;
        }

        void IDataAccessService.ExecuteSQL(SqlCommand cmd)
        {
            ExecuteSQL(cmd);
        }

        SqlConnection IDataAccessService.SqlConn()
        {
            return SqlConn();
        }

        /// <summary>
        /// Replaces any connection already set on cmd with a fresh one and closes it afterwards;
        /// output parameters stay readable on cmd.
        /// </summary>
        public static void ExecuteSQL(SqlCommand cmd)
        {
            cmd.Connection = SqlConn();
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
        }
    }
}
