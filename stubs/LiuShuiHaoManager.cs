// Stand-in for the maker's numbering library (PRITATO.Base.DB), which can't be had:
// the next row identifier of a table, read through the stand-in data access.
using System;
using PRITATO.DataAccess;
using PRITATO.DataAccess.util;

namespace PRITATO.Base.DB
{
    public class LiuShuiHaoManager
    {
        /// <summary> The field's maximum plus the step; 1 for an empty table. </summary>
        public static long GetNewHangBiaoShi(string serverId, string tableName, string fieldName, int step)
        {
            DatabaseProperty objDP = new DatabaseProperty();
            objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
            objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), serverId);
            IDataAccess objDA = DataAccessFactory.CreateDataAccess(objDP);
            try
            {
                objDA.Open();
                object max = objDA.ExecuteScalar("select max(" + fieldName + ") from " + tableName);
                return (max == null || max == DBNull.Value) ? 1 : Convert.ToInt64(max) + step;
            }
            finally
            {
                objDA.Close();
            }
        }
    }
}
