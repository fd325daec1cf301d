// Stand-in for the maker's data-access library (PRITATO.DataAccess), which can't be had:
// IDataAccess and its PostgreSQL implementation over Npgsql.
using System;
using System.Data;
using Npgsql;

namespace PRITATO.DataAccess
{
    public interface IDataAccess
    {
        bool IsClosed { get; }
        void Open();
        void Close();
        DataSet ExecuteDataset(string sql);
        DataSet ExecuteDataset(string sql, DataSet ds, string tableName);
        int ExecuteNonQuery(string sql);
        int ExecuteNonQuery(string sql, QueryParameterCollection parms);
        object ExecuteScalar(string sql);
    }

    internal class NpgsqlDataAccess : IDataAccess
    {
        private readonly NpgsqlConnection _Connection;

        public NpgsqlDataAccess(string connectionString)
        {
            _Connection = new NpgsqlConnection(connectionString);
        }

        public bool IsClosed
        {
            get { return _Connection.State == ConnectionState.Closed; }
        }

        public void Open()
        {
            _Connection.Open();
        }

        // Closing a closed or never opened connection does nothing.
        public void Close()
        {
            _Connection.Close();
        }

        public DataSet ExecuteDataset(string sql)
        {
            return ExecuteDataset(sql, new DataSet(), "Table");
        }

        public DataSet ExecuteDataset(string sql, DataSet ds, string tableName)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, _Connection))
            {
                adapter.Fill(ds, tableName);
            }
            return ds;
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, new QueryParameterCollection());
        }

        public int ExecuteNonQuery(string sql, QueryParameterCollection parms)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, _Connection))
            {
                foreach (var parm in parms.Values)
                    cmd.Parameters.AddWithValue(parm.Key, parm.Value ?? DBNull.Value);
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, _Connection))
            {
                return cmd.ExecuteScalar();
            }
        }
    }
}
