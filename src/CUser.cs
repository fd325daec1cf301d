/*
 * Describes one user identified by a node identifier and loads that user's details from the
 * database. The constructor stores only JieDianBiaoShi, and every other field starts at -1 or an
 * empty string. Fields change only when GetUserInfo finds a row: it sets BiaoShi, JieDianBiaoShi,
 * MingCheng, DanWeiBiaoShi and DanWeiMingCheng from Sys_User joined to Sys_Dept over the
 * "mainframe" connection. GetUsers and HasOthers query DW_RenYuanLieBiao joined to DW_JiGouFenLei
 * through SysData. They filter by BiaoShi when it is positive and otherwise by JieDianBiaoShi. The
 * methods that return a string give an empty string on success and an error message otherwise.
 */
using System;
using System.Data;
using Excellence.Framework.Database.PRITATODataAccess;
using Excellence.Framework.Database;
namespace PRITATO.KaiFaPingTai.Base
{
    // 当前用户
    public class CUser
    {
        /// <summary>
        /// The value -1 for ids and the empty string for names mean not loaded; GetUserInfo maps
        /// database NULLs to the same values.
        /// </summary>
        private long _BiaoShi = -1;
        private long _JieDianBiaoShi = -1;
        private String _MingCheng = "";
        private String _MingChengBiaoTi = "";
        private long _JieDianJiBie = -1;
        private long _YeWuRenYuan = -1;

        private long _YiJiDanWeiBiaoShi = -1;
        private long _ErJiDanWeiBiaoShi = -1;
        private long _SanJiDanWeiBiaoShi = -1;
        private long _SiJiDanWeiBiaoShi = -1;
        private long _WuJiDanWeiBiaoShi = -1;
        private long _LiuJiDanWeiBiaoShi = -1;
        private long _ZuBiaoShi = -1;
        private long _ZuJieDianBiaoShi = -1;
        private String _YiJiDanWeiMingCheng = "";
        private String _ErJiDanWeiMingCheng = "";
        private String _SanJiDanWeiMingCheng = "";
        private String _SiJiDanWeiMingCheng = "";
        private String _WuJiDanWeiMingCheng = "";
        private String _LiuJiDanWeiMingCheng = "";
        private String _ZuMingCheng = "";

        private long _YiJiDanWeiJieDianBiaoShi = -1;
        private long _ErJiDanWeiJieDianBiaoShi = -1;
        private long _SanJiDanWeiJieDianBiaoShi = -1;
        private long _SiJiDanWeiJieDianBiaoShi = -1;
        private long _WuJiDanWeiJieDianBiaoShi = -1;
        private long _LiuJiDanWeiJieDianBiaoShi = -1;

        private int _ZhuGangWeiBiaoZhi = 0;

        private long _DanWeiBiaoShi = -1;
        private long _DanWeiJieDianBiaoShi = -1;
        private String _DanWeiMingCheng = "";

        /// <summary> 根据 节点ID查询的用户 </summary>
        public CUser(long alJieDianBiaoShi)
        {
            _JieDianBiaoShi = alJieDianBiaoShi;
        }

        public long BiaoShi
        {
            get { return _BiaoShi; }
        }
        public long JieDianBiaoShi
        {
            get { return _JieDianBiaoShi; }
        }
        public String MingCheng
        {
            get { return _MingCheng; }
        }
        public String MingChengBiaoTi
        {
            get { return _MingChengBiaoTi; }
        }

        public long JieDianJiBie
        {
            get { return _JieDianJiBie; }
        }
        public long YeWuRenYuan
        {
            get { return _YeWuRenYuan; }
        }

        public long YiJiDanWeiBiaoShi
        {
            get { return _YiJiDanWeiBiaoShi; }
        }
        public long ErJiDanWeiBiaoShi
        {
            get { return _ErJiDanWeiBiaoShi; }
        }
        public long SanJiDanWeiBiaoShi
        {
            get { return _SanJiDanWeiBiaoShi; }
        }
        public long SiJiDanWeiBiaoShi
        {
            get { return _SiJiDanWeiBiaoShi; }
        }
        public long WuJiDanWeiBiaoShi
        {
            get { return _WuJiDanWeiBiaoShi; }
        }
        public long LiuJiDanWeiBiaoShi
        {
            get { return _LiuJiDanWeiBiaoShi; }
        }
        public long ZuBiaoShi
        {
            get { return _ZuBiaoShi; }
        }
        public long ZuJieDianBiaoShi
        {
            get { return _ZuJieDianBiaoShi; }
        }

        public String YiJiDanWeiMingCheng
        {
            get { return _YiJiDanWeiMingCheng; }
        }
        public String ErJiDanWeiMingCheng
        {
            get { return _ErJiDanWeiMingCheng; }
        }
        public String SanJiDanWeiMingCheng
        {
            get { return _SanJiDanWeiMingCheng; }
        }
        public String SiJiDanWeiMingCheng
        {
            get { return _SiJiDanWeiMingCheng; }
        }
        public String WuJiDanWeiMingCheng
        {
            get { return _WuJiDanWeiMingCheng; }
        }
        public String LiuJiDanWeiMingCheng
        {
            get { return _LiuJiDanWeiMingCheng; }
        }
        public String ZuMingCheng
        {
            get { return _ZuMingCheng; }
        }

        public long YiJiDanWeiJieDianBiaoShi
        {
            get { return _YiJiDanWeiJieDianBiaoShi; }
        }
        public long ErJiDanWeiJieDianBiaoShi
        {
            get { return _ErJiDanWeiJieDianBiaoShi; }
        }
        public long SanJiDanWeiJieDianBiaoShi
        {
            get { return _SanJiDanWeiJieDianBiaoShi; }
        }
        public long SiJiDanWeiJieDianBiaoShi
        {
            get { return _SiJiDanWeiJieDianBiaoShi; }
        }

        public long WuJiDanWeiJieDianBiaoShi
        {
            get { return _WuJiDanWeiJieDianBiaoShi; }
        }
        public long LiuJiDanWeiJieDianBiaoShi
        {
            get { return _LiuJiDanWeiJieDianBiaoShi; }
        }


        public int ZhuGangWeiBiaoZhi
        {
            get { return _ZhuGangWeiBiaoZhi; }
        }

        public long DanWeiBiaoShi
        {
            get { return _DanWeiBiaoShi; }
        }
        public long DanWeiJieDianBiaoShi
        {
            get { return _DanWeiJieDianBiaoShi; }
        }
        public String DanWeiMingCheng
        {
            get { return _DanWeiMingCheng; }
        }

        /// <summary> 获取用户信息 </summary>
        /// <returns>错误信息，成功为空</returns>
        public String GetUserInfo()
        {
            String r_Msg = "";

            try
            {
                String sql = "select a.biaoshi,jiedianbiaoshi,user_name,b.biaoshi as bumenbiaoshi,dept_name from Sys_User a  join SYs_Dept b on a.Dept_Code=b.DEPT_CODE where 1=1";
                // The BiaoShi filter runs only when JieDianBiaoShi is -1, as when the object was
                // built with -1 or an earlier call loaded a NULL node id; on a fresh object built
                // with -1 the clause becomes "a.BiaoShi=-1".
                if (_JieDianBiaoShi != -1)
                    sql += "  and a.JieDianBiaoShi=" + _JieDianBiaoShi.ToString();
                else
                    sql += " and a.BiaoShi=" + _BiaoShi.ToString();

                // "mainframe" is the same identifier that SysData uses by default.
                using (DataAccessUtility dbu = new DataAccessUtility("mainframe"))
                {
                    IDataReader dbReader = dbu.ExecuteReader(sql);

                    // Only the first matching row is read. When the reader is null or has no rows,
                    // the message is set and every field keeps its earlier value.
                    if (dbReader != null && dbReader.Read())
                    {
                        // The query aliases the department id as bumenbiaoshi, which is why
                        // DanWeiBiaoShi is read from that column rather than from a second
                        // BiaoShi.
                        _BiaoShi = Convert.IsDBNull(dbReader["BiaoShi"]) ? -1 : Convert.ToInt64(dbReader["BiaoShi"]);
                        _JieDianBiaoShi = Convert.IsDBNull(dbReader["JieDianBiaoShi"]) ? -1 : Convert.ToInt64(dbReader["JieDianBiaoShi"]);
                        _MingCheng = Convert.IsDBNull(dbReader["User_Name"]) ? "" : dbReader["User_Name"].ToString();
                        _DanWeiBiaoShi = Convert.IsDBNull(dbReader["bumenbiaoshi"]) ? -1 : Convert.ToInt64(dbReader["bumenbiaoshi"]);
                        _DanWeiMingCheng = Convert.IsDBNull(dbReader["DEPT_NAME"]) ? "" : dbReader["DEPT_NAME"].ToString();
                    }
                    else
                    {
                        r_Msg = "不是有效用户!";
                    }
                    // The reader is disposed before the using block disposes dbu; if an exception
                    // is thrown first, only dbu is disposed there.
                    if (dbReader != null) dbReader.Dispose();
                    dbReader = null;
                }
            }
            catch (Exception er)
            {
                // Fields assigned before the exception keep their new values.
                r_Msg = er.Message;
            }
            return r_Msg;
        }

        /// <summary>
        /// 获取人员及其所属单位信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetUsers()
        { 
            // Returns one row per matching person, with the unit names and ids of that person's
            // organisation node.
            SysData oResultInfo = new SysData();
            String strSql = "";
            // DanWei joins the names of up to six unit levels looked up by node id, and a missing
            // level adds nothing. ZuMingCheng has no ISNULL, so a missing group yields NULL. A
            // NULL YiJiDanWeiBiaoShi is returned as 999999999.
            strSql += " SELECT a.RenYuanMingCheng, a.BiaoShi ,b.JieDianBiaoShi, "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.YiJiDanWeiJieDianBiaoShi), '')+  "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.ErJiDanWeiJieDianBiaoShi), '') + "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.SanJiDanWeiJieDianBiaoShi), '') + "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.SiJiDanWeiJieDianBiaoShi), '')+  "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.WuJiDanWeiJieDianBiaoShi), '') + "
                + "ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.LiuJiDanWeiJieDianBiaoShi), '') AS DanWei, "
                + "(SELECT MingCheng FROM Dw_JiGouFenLei WHERE dw_JiGouFenLei.JieDianBiaoShi = b.ZuJieDianBiaoShi) AS ZuMingCheng,  "
                + "ISNULL(b.YiJiDanWeiBiaoShi, '999999999') AS YiJiDanWeiBiaoShi,b.ErJiDanWeiBiaoShi, b.SanJiDanWeiBiaoShi, b.SiJiDanWeiBiaoShi,b.WuJiDanWeiBiaoShi, b.LiuJiDanWeiBiaoShi, b.CiXu "
                + "FROM dbo.DW_RenYuanLieBiao a Inner JOIN dbo.DW_JiGouFenLei b ON b.BiaoShi = a.BiaoShi ";
            // A positive BiaoShi filters on the person directly. Otherwise the subquery selects
            // the BiaoShi stored on the DW_JiGouFenLei row whose JieDianBiaoShi matches, so with
            // -1 it matches only a row holding -1.
            if (_BiaoShi > 0)
                strSql += " WHERE (a.BiaoShi =" + _BiaoShi + ")";
            else
                strSql += " Where a.BiaoShi In (Select BiaoShi From DW_JiGouFenLei Where DW_JiGouFenLei.JieDianBiaoShi=" + _JieDianBiaoShi + ")";
            // Exceptions from SysData.OpenData are not caught here and reach the caller.
            return oResultInfo.OpenData(strSql); 
        }

        // 检查是否有其他的
        public String HasOthers(out Boolean HasOthers)
        {
            HasOthers = false;
            String r_Msg = "";
            // Only the case with both ids at -1 is rejected; any other non-positive BiaoShi falls
            // through to the JieDianBiaoShi filter below.
            if (_BiaoShi == -1 && _JieDianBiaoShi == -1)
            {
                r_Msg = "没有为标识或节点标识赋值！";
                return r_Msg;
            }

            SysData oResultInfo = new SysData();
            try
            {
                String strSql = "";

                // The count is of joined rows for one person, so a person whose BiaoShi appears on
                // several DW_JiGouFenLei rows counts once per row.
                strSql += " SELECT Count(JieDianBiaoShi) as Counter FROM dbo.DW_RenYuanLieBiao a Inner JOIN dbo.DW_JiGouFenLei b ON b.BiaoShi = a.BiaoShi ";

                if (_BiaoShi > 0)
                    strSql += " WHERE (a.BiaoShi =" + _BiaoShi + ")";
                else
                    strSql += " Where a.BiaoShi In (Select BiaoShi From DW_JiGouFenLei Where DW_JiGouFenLei.JieDianBiaoShi=" + _JieDianBiaoShi + ")";

                String Counter = "";
                // Counter is parsed only when the lookup returns no error. A failed lookup leaves
                // HasOthers false and returns the lookup's message.
                r_Msg = oResultInfo.GetOnlyFieldValue(strSql, "Counter", ref Counter);
                if (r_Msg == "")
                {
                    // HasOthers becomes true only above one: a count of 2 sets it and a count of 1
                    // leaves it false. A non-numeric Counter throws, and its message is returned
                    // through the catch.
                    if (Convert.ToInt32(Counter) > 1)
                        HasOthers = true;
                }
            }
            catch (Exception er)
            {
                r_Msg = er.Message;
            }
            finally
            {
                // Setting the local to null only drops the reference.
                oResultInfo = null;
            }
            return r_Msg;
        }
    }
}
