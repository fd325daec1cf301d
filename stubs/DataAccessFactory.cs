// Stand-in for the maker's data-access library (PRITATO.DataAccess), which can't be had:
// the provider, the connection's properties and the factory that makes an IDataAccess.
using System.Collections.Generic;

namespace PRITATO.DataAccess
{
    /// <summary> The one provider that this stand-in serves: PostgreSQL through Npgsql. </summary>
    public enum DataProvider
    {
        Npgsql
    }

    public class DatabaseProperty
    {
        public DataProvider DataProvider { get; set; }
        public string ConnectionString { get; set; }
    }

    public class DataAccessFactory
    {
        public static IDataAccess CreateDataAccess(DatabaseProperty objDP)
        {
            return new NpgsqlDataAccess(objDP.ConnectionString);
        }
    }

    /// <summary> Named values, bound as named parameters by IDataAccess.ExecuteNonQuery. </summary>
    public class QueryParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();

        public void Add(string name, object value)
        {
            Values.Add(new KeyValuePair<string, object>(name, value));
        }
    }
}
