/*
 * Forwards queries and commands to a new CDBBase created on every call with the server identifier
 * in FuWuQiBiaoShi, which defaults to "mainframe". Setting FuWuQiBiaoShi therefore redirects every
 * later call made through the same instance. Only the first GetOnlyFieldValue overload catches
 * exceptions and returns their message; the other methods let exceptions from CDBBase reach the
 * caller.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using Excellence.Framework.Database.PRITATODataAccess;
using PRITATO.DataAccess;

namespace PRITATO.KaiFaPingTai.Base
{
    public class SysData
    {
        private String _FuWuQiBiaoShi = "mainframe";   // 服务器标识
        private String _InnerSQL = "";
        public String InnerSQL
        {
            get { return _InnerSQL; }
            set { _InnerSQL = value; }
        }

        public String FuWuQiBiaoShi
        {
            get { return _FuWuQiBiaoShi; }
            set { _FuWuQiBiaoShi = value; }
        }

        public String GetOnlyFieldValue(String strSql,String FiledName, ref String FiledValue)
        {
            String msg = "";
            try
            {
                // The CDBBase message is passed back unchanged, and FiledValue is filled by
                // reference.
                CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
                msg = oDBBase.GetOnlyFieldValue(strSql, FiledName, ref FiledValue);
                // 失败不需要写日志

                return msg;
            }
            catch(Exception er)
            {
                msg = er.Message;
                return msg;
            }
        }
        public String GetOnlyFieldValue(String strSql, ref String FiledValue)
        {
            String msg = "";

            CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
            msg = oDBBase.GetOnlyFieldValue(strSql, ref FiledValue);

            oDBBase = null;

            // 失败不需要写日志

            return msg;
        }

        public DataSet OpenData(String asSQL)
        {
            CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
            try
            {
                return oDBBase.OpenData(asSQL);
            }
            finally
            {
                // Clear runs in finally, so it follows both a returned DataSet and an exception;
                // the other methods only drop the local reference.
                oDBBase.Clear();
            }
        }
        public DataSet OpenData(String asSQL, DataSet ds, String asTablName)
        {
            DataSet ret = null;
            CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
            ret = oDBBase.OpenData(asSQL, ds, asTablName);
            oDBBase = null;
            return ret;
        }

        /// <summary> 执行指定语句 </summary>
        /// <param name="asSQL"> SQL 语句</param>
        /// <returns></returns>
        public Int32 ExecuteSql(String asSQL)
        {
            int ret = -1;
            CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
            // The result of CDBBase.ExecuteSql is returned directly, and it replaces the -1 set
            // above whenever the call returns.
            ret = oDBBase.ExecuteSql(asSQL, false);
            oDBBase = null;
            return ret;
        }
        public Int32 ExecuteSql(String asSQL,QueryParameterCollection parms)
        {
            int ret = -1;
            CDBBase oDBBase = new CDBBase(_FuWuQiBiaoShi);
            ret = oDBBase.ExecuteSql(asSQL, parms, false);
            oDBBase = null;
            return ret;
        }

        /// <summary>
        /// Passing true to Obsolete makes any call to this method a compile error, so code that
        /// still calls it will not build.
        /// </summary>
        [Obsolete("该方法已废弃，不要再使用", true)]
        public virtual IDataReader ExecuteReader(String asSQL)
        {
            CDBBase oDBBase = new CDBBase(this.FuWuQiBiaoShi);
            return oDBBase.ExecuteReader(asSQL);
        }
    }
}
