// Stand-in for the maker's framework library (Excellence.Framework.Database.PRITATODataAccess),
// which can't be had: data readers on a connection of their own, over Npgsql.
using System;
using System.Data;
using Npgsql;
using PRITATO.DataAccess.util;

namespace Excellence.Framework.Database.PRITATODataAccess
{
    public class DataAccessUtility : IDisposable
    {
        private readonly NpgsqlConnection _Connection;

        public DataAccessUtility(string serverId)
        {
            _Connection = new NpgsqlConnection(DataAccessUtil.GetDataAccessConnectString(DataAccessUtil.DefaultProvider, serverId));
        }

        /// <summary> The reader stays readable until Dispose closes the connection. </summary>
        public IDataReader ExecuteReader(string sql)
        {
            if (_Connection.State == ConnectionState.Closed) _Connection.Open();
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, _Connection))
            {
                return cmd.ExecuteReader();
            }
        }

        public void Dispose()
        {
            _Connection.Close();
        }
    }
}
