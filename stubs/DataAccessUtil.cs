// Stand-in for the maker's data-access library (PRITATO.DataAccess.util), which can't be had:
// reads the provider and the connection strings from the host program's configuration.
using System;
using System.Configuration;

namespace PRITATO.DataAccess.util
{
    public class DataHelper
    {
        public static object StringValueToEnum(Type enumType, string value)
        {
            return Enum.Parse(enumType, value, true);
        }
    }

    public class DataAccessUtil
    {
        /// <summary> appSettings key DataProvider, a name of the enum DataProvider. </summary>
        public static string DefaultProvider
        {
            get { return ConfigurationManager.AppSettings["DataProvider"]; }
        }

        /// <summary>
        /// The connectionStrings entry named by the server identifier. One provider is served,
        /// so the provider name picks nothing.
        /// </summary>
        public static string GetDataAccessConnectString(string provider, string serverId)
        {
            return ConfigurationManager.ConnectionStrings[serverId].ConnectionString;
        }
    }
}
