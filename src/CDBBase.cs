/*
 * Wraps database access for one server identifier given at construction. Most query methods build,
 * open and close a connection of their own for each call, from the default provider and that
 * identifier. They swallow failures and prefix the exception message onto InnerSQL. The connection
 * built by the constructor is used only by the isTrans paths of ExecuteSql and by Clear. The
 * GetMax helpers turn a column maximum into the next value by adding a step, and fall back to 1.
 * Static helpers test whether strings convert to dates or numbers, and format dates.
 */
#region 头/自身引用
using System;
using System.Data;
using PRITATO.DataAccess;
using PRITATO.DataAccess.util;
using Excellence.Framework.Database.PRITATODataAccess;
#endregion
namespace PRITATO.KaiFaPingTai.Base
{
    #region CDBBase
    /// <summary>
    /// CDBBase 的摘要说明。
    /// </summary>
    public class CDBBase
    {
        /// <summary>
        /// Built once by the constructor and kept for the life of the instance. Only the isTrans
        /// paths of ExecuteSql and Clear use it, and DataAccessManage hands it to callers who need
        /// to prepare it for those paths.
        /// </summary>
        private PRITATO.DataAccess.IDataAccess objDA = null;
        /// <summary>
        /// Created on the first ExecuteReader call and reused by later calls on the same instance.
        /// Clear disposes it.
        /// </summary>
        private DataAccessUtility dataAccessUtility;

        private string _strFuWuQiBiaoShi = "";
        /// <summary>
        /// Default step for the one-argument GetMaxCiXu and the two-argument GetMaxValue. Because
        /// it is static, a change applies to every instance at once.
        /// </summary>
        public static int iStep = 4;
        private int iServerInitId = 1;
        private string _InnerSQL = "";
        /// <summary>
        /// Holds the last SQL set by a method here. After a swallowed failure it holds the
        /// exception message, a colon and the earlier text, so a caller can read it after a -1,
        /// null or 1 result.
        /// </summary>
        public string InnerSQL
        {
            get { return _InnerSQL; }
            set { _InnerSQL = value; }
        }
        public IDataAccess DataAccessManage
        {
            get { return this.objDA; }
        }

        /// <summary>
        /// Creates the shared connection object but makes no Open call. The connection string comes
        /// from the default provider plus the server identifier, which every per-call connection
        /// below also uses.
        /// </summary>
        public CDBBase(string asFuWuQiBiaoShi)
        {
            _strFuWuQiBiaoShi = asFuWuQiBiaoShi;

            DatabaseProperty objDP = null;

            objDP = new DatabaseProperty();
            objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
            objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
            objDA = DataAccessFactory.CreateDataAccess(objDP);
        }

        /// <summary>
        /// 取得该表最大的行标识
        /// </summary>
        /// <param name="tableName"></param>
        public long GetMaxHangBiaoShi(string tableName)
        {
            // Delegates to LiuShuiHaoManager with the column name HangBiaoShi and a literal 4, so
            // changing iStep does not affect this value.
            return PRITATO.Base.DB.LiuShuiHaoManager.GetNewHangBiaoShi(_strFuWuQiBiaoShi, tableName, "HangBiaoShi", 4);
        }

        /// <summary>
        /// 取得该表最大的出现次数
        /// </summary>
        /// <param name="tableName"></param>
        public long GetMaxCiXu(string tableName, int intStep)
        {
            // Runs a max query on its own connection. It returns the maximum plus intStep, or 1
            // when the query fails, returns no row or returns NULL.
            long maxValue = 0;
            DataSet objDS = null;
            this._InnerSQL = "select max(CiXu) As CiXu from " + tableName;
            PRITATO.DataAccess.IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                objDS = objDA.ExecuteDataset(this._InnerSQL);
            }
            catch (Exception ex)
            {
                // The failure is not rethrown. objDS stays null, so the method goes on to return
                // 1.
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }

            if (objDS != null)
            {
                if (objDS.Tables[0].Rows.Count > 0)
                {
                    if (objDS.Tables[0].Rows[0]["CiXu"] != System.DBNull.Value)
                    {
                        // For example, a maximum of 40 with a step of 4 gives 44.
                        maxValue = System.Convert.ToInt64(objDS.Tables[0].Rows[0]["CiXu"]);
                        maxValue += intStep;

                    }
                    else
                    {
                        maxValue = 1;
                    }
                }
                else
                {
                    maxValue = 1;
                }
            }
            else
            {
                maxValue = 1L;
            }

            return maxValue;
        }

        /// <summary>
        /// 制作单据时需要取得该表最大的出现次数
        /// </summary>
        /// <param name="tableName"></param>
        public long GetMaxCiXu(string tableName)
        {
            // Uses the shared static iStep, which is 4 unless it is changed, so a table whose
            // largest CiXu is 8 gives 12.
            return GetMaxCiXu(tableName, iStep);
        }

        /// <summary>
        /// Copies one named column of the first result row into FiledValue. It returns "" on
        /// success and the exception message on failure. FiledValue stays "" when there is no row,
        /// the value is NULL or the query fails.
        /// </summary>
        public string GetOnlyFieldValue(string _InnerSQL, string FiledName, ref string FiledValue)
        {
            string strMsg = "";
            FiledValue = "";
            DataSet objDS;
            PRITATO.DataAccess.IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                // Here _InnerSQL is the parameter, which hides the field, so the query text is not
                // stored in InnerSQL. The catch below writes through this to the field.
                objDS = objDA.ExecuteDataset(_InnerSQL);
                // The connection is closed here and again in finally, so Close must tolerate being
                // called twice.
                objDA.Close();
                // A FiledName that is not a column of the result throws from the row indexer and
                // is reported through the returned message, like a query failure.
                if (objDS.Tables[0].Rows.Count > 0)
                {
                    if (objDS.Tables[0].Rows[0][FiledName] != DBNull.Value)
                    {
                        FiledValue = objDS.Tables[0].Rows[0][FiledName].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
                strMsg = ex.Message;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }

            return strMsg;
        }

        /// <summary>
        /// 取得一个域
        /// 不关心域的名称
        /// </summary>
        /// <param name="_InnerSQL"></param>
        /// <param name="FiledValue"></param>
        /// <returns></returns>
        public string GetOnlyFieldValue(string _InnerSQL, ref string FiledValue)
        {
            // Reads the first column of the first row through ExecuteScalar, so no column name is
            // needed. It returns "" on success and the exception message on failure.
            string strMsg = "";
            IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                FiledValue = "";
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                object objExecResult = objDA.ExecuteScalar(_InnerSQL);
                // A null scalar leaves FiledValue as "". If the value arrives as DBNull, its text
                // is empty too.
                if (objExecResult == null)
                {
                    strMsg = "";
                }
                else
                {
                    FiledValue = objExecResult.ToString();
                }
            }
            catch (Exception ex)
            {
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
                strMsg = ex.Message;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }
            return strMsg;
        }

        /// <summary>
        /// Disposes the reader utility if ExecuteReader created one, and closes the shared
        /// connection if it is open. It returns "" on success or the message of the close error.
        /// </summary>
        public string Clear()
        {
            if (dataAccessUtility != null)
            {
                dataAccessUtility.Dispose();
            }
            try
            {
                if ((objDA != null) && !objDA.IsClosed) objDA.Close();
                objDA = null;
                return "";
            }
            catch (Exception ex)
            {
                // objDA is set to null on both paths, so the isTrans paths of ExecuteSql can't be
                // used on this instance after Clear.
                objDA = null;
                return ex.Message;
            }
        }

        /// <summary>
        /// True only for null or the empty string. A string of spaces counts as a value.
        /// </summary>
        public static bool isNull(string strValue)
        {
            if ((strValue == "") || (strValue == null)) return true;
            else return false;
        }

        public static bool isDate(string strValue)
        {
            try
            {
                // Parses with the current culture. Null converts to DateTime.MinValue without
                // throwing, so isDate(null) is true, while "abc" throws and gives false.
                Convert.ToDateTime(strValue);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string dtToString(object obj)
        {
            return dtToString(obj, "");
        }
        /// <summary>
        /// Formats anything Convert.ToDateTime accepts, and gives "" for anything else. A null obj
        /// converts to DateTime.MinValue and is formatted rather than rejected.
        /// </summary>
        public static string dtToString(object obj, string asFormat)
        {
            try
            {
                // A null asFormat is not equal to "", so it reaches ToString(null), which uses the
                // general date pattern instead of the default one.
                if (asFormat != "")
                {
                    return Convert.ToDateTime(obj).ToString(asFormat);
                }
                else
                {
                    return Convert.ToDateTime(obj).ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            catch
            {
                return "";
            }
        }

        public static bool isInt(string strValue)
        {
            try
            {
                // Null converts to 0, so it counts as an int. "2147483648" overflows and gives
                // false here but true from isLong, and "1.5" is false from both.
                Convert.ToInt32(strValue);
                return true;
            }
            catch
            {
                return false;
            }

        }

        public static bool isLong(string strValue)
        {
            try
            {
                Convert.ToInt64(strValue);
                return true;
            }
            catch
            {
                return false;
            }

        }

        public static bool isSng(string strValue)
        {
            try
            {
                // Accepts decimal text such as "1.5" under the current culture's separators, and
                // null, which converts to 0.
                Convert.ToSingle(strValue);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region 新加的方法

        /// <summary>
        /// 取得该表某列最大的值，加步进值
        /// </summary>
        /// <param name="tableName"></param> 
        /// <param name="fieldName"></param>
        /// <param name="intStep"></param>
        /// <returns>最大值</returns>
        public long GetMaxValue(string tableName, string fieldName, int intStep)
        {
            long maxValue = 0;
            DataSet objDS = null;
            // Works like GetMaxCiXu for any column: the maximum plus intStep, or 1 after a failed
            // query, no row or a NULL maximum. The result column is aliased maxvalue for the
            // lookup below.
            this._InnerSQL = "select max(" + fieldName + ") As maxvalue from " + tableName;
            PRITATO.DataAccess.IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                objDS = objDA.ExecuteDataset(this._InnerSQL);
            }
            catch (Exception ex)
            {
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }

            if (objDS != null)
            {
                if (objDS.Tables[0].Rows.Count > 0)
                {
                    if (objDS.Tables[0].Rows[0]["maxvalue"] != System.DBNull.Value)
                    {
                        // This conversion is outside the try, so a maximum that can't become a
                        // 64-bit integer throws to the caller. A maximum of 7 with step 4 returns
                        // 11.
                        maxValue = System.Convert.ToInt64(objDS.Tables[0].Rows[0]["maxvalue"]);
                        maxValue += intStep;

                    }
                    else
                    {
                        maxValue = 1;
                    }
                }
                else
                {
                    maxValue = 1;
                }
            }
            else
            {
                maxValue = 1L;
            }

            return maxValue;
        }
        public long GetMaxValue(string tableName, string fieldName)
        {
            return GetMaxValue(tableName, fieldName, iStep);
        }

        #endregion

        /// <summary>
        /// 打开一个数据集
        /// </summary>
        /// <param name="asSQL"></param>
        /// <returns>
        ///   正常: 返回正常
        ///   异常: null</returns>
        public DataSet OpenData(string asSQL)
        {
            // Returns the filled DataSet, or null after a swallowed failure. The connection is
            // closed before returning, so the caller reads the DataSet after its connection is
            // gone.
            this._InnerSQL = asSQL;
            DataSet ds = null;
            PRITATO.DataAccess.IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                ds = objDA.ExecuteDataset(this._InnerSQL);
            }
            catch (Exception ex)
            {
                ds = null;
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }
            return ds;
        }

        /// <summary>
        /// 打开一个数据集，并传入一个数据集
        /// </summary>
        /// <param name="asSQL">SQL语句</param>
        /// <param name="ds">DATASET</param>
        /// <param name="asTablName">表名</param>
        /// <returns></returns>
        public DataSet OpenData(string asSQL, DataSet ds, string asTablName)
        {
            // Fills the given DataSet under asTablName. On failure the reference passed in is
            // returned. This overload doesn't store asSQL in InnerSQL, so a failure message is
            // prefixed to the earlier text.
            PRITATO.DataAccess.IDataAccess objDA = null;
            DatabaseProperty objDP = null;
            try
            {
                objDP = new DatabaseProperty();
                objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                objDA = DataAccessFactory.CreateDataAccess(objDP);
                objDA.Open();
                ds = objDA.ExecuteDataset(asSQL, ds, asTablName);

            }
            catch (Exception ex)
            {
                this._InnerSQL = ex.Message + ":" + this._InnerSQL;
            }
            finally
            {
                if (objDA != null) objDA.Close();
                objDA = null;
            }

            return ds;
        }

        /// <summary>
        /// 执行更新记录集的SQL语句
        /// </summary>
        /// <param name="asSQL"></param>
        /// <param name="isTrans"></param>
        /// <returns>
        ///  正常返回;-1异常；-2没启动事务</returns>
        public int ExecuteSql(string asSQL, bool isTrans)
        {
            // A swallowed failure on the path that opens its own connection leaves this starting
            // -1 as the result.
            int retCount = -1;
            this._InnerSQL = asSQL;
            if (isTrans)
            {
                // With isTrans the statement runs on the constructor's shared connection, in
                // whatever state the caller put it through DataAccessManage. This path has no try,
                // so errors reach the caller.
                retCount = objDA.ExecuteNonQuery(this._InnerSQL);
            }
            else
            {
                // Without isTrans, a fresh connection serves this one statement and is closed in
                // finally. This local objDA hides the field.
                PRITATO.DataAccess.IDataAccess objDA = null;
                DatabaseProperty objDP = null;
                try
                {
                    objDP = new DatabaseProperty();
                    objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                    objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                    objDA = DataAccessFactory.CreateDataAccess(objDP);
                    objDA.Open();
                    retCount = objDA.ExecuteNonQuery(this._InnerSQL);
                }
                catch (Exception ex)
                {
                    this._InnerSQL = ex.Message + ":" + this._InnerSQL;
                }
                finally
                {
                    if (objDA != null) objDA.Close();
                    objDA = null;
                }
            }
            return retCount;
        }

        /// <summary>
        /// 执行更新记录集的SQL语句
        /// </summary>
        /// <param name="parms"></param>
        /// <param name="asSQL"></param>
        /// <param name="isTrans"></param>
        /// <returns>
        ///  正常返回;-1异常；-2没启动事务</returns>
        public int ExecuteSql(string asSQL, QueryParameterCollection parms, bool isTrans)
        {
            int retCount = -1;
            this._InnerSQL = asSQL;
            if (isTrans)
            {
                // Same two paths as the plain overload, with parms passed through to
                // ExecuteNonQuery on either connection.
                retCount = objDA.ExecuteNonQuery(this._InnerSQL, parms);
            }
            else
            {
                PRITATO.DataAccess.IDataAccess objDA = null;
                DatabaseProperty objDP = null;
                try
                {
                    objDP = new DatabaseProperty();
                    objDP.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                    objDP.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDP.DataProvider.ToString(), _strFuWuQiBiaoShi);
                    objDA = DataAccessFactory.CreateDataAccess(objDP);
                    objDA.Open();
                    retCount = objDA.ExecuteNonQuery(this._InnerSQL, parms);
                }
                catch (Exception ex)
                {
                    this._InnerSQL = ex.Message + ":" + this._InnerSQL;
                }
                finally
                {
                    if (objDA != null) objDA.Close();
                    objDA = null;
                }
            }
            return retCount;
        }

        /// <summary>
        /// Hands the SQL to a DataAccessUtility built from the server identifier and returns its
        /// reader as it is. Nothing is closed here, and the method is virtual, so a subclass can
        /// replace it.
        /// </summary>
        public virtual IDataReader ExecuteReader(string asSQL)
        {
            if (dataAccessUtility == null)
            {
                dataAccessUtility = new DataAccessUtility(_strFuWuQiBiaoShi);
            }
            return dataAccessUtility.ExecuteReader(asSQL);
        }

    }
    #endregion
}
