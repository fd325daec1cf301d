using System.Configuration;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRITATO.KaiFaPingTai.Base.Tests
{
    /// <summary> Puts the tests' rows into PostgreSQL. </summary>
    static class Db
    {
        public static void Run(string sql)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["mainframe"].ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // A department and its user at node 1001; person 10 at nodes 1001 and 1002, person 20 at
        // node 2001 only; units 1, 2 and 3 are named rows of their own.
        public static void Reset()
        {
            Run(@"truncate Sys_Dept, Sys_User, DW_RenYuanLieBiao, DW_JiGouFenLei;
                insert into Sys_Dept values (1, 'D01', '办公室');
                insert into Sys_User values (10, 1001, '张三', 'D01');
                insert into DW_RenYuanLieBiao values (10, '张三'), (20, '李四');
                insert into DW_JiGouFenLei (JieDianBiaoShi, BiaoShi, MingCheng) values (1, null, '总部'), (2, null, '财务处'), (3, null, '一组');
                insert into DW_JiGouFenLei (JieDianBiaoShi, BiaoShi, YiJiDanWeiBiaoShi, YiJiDanWeiJieDianBiaoShi, SanJiDanWeiJieDianBiaoShi, ZuJieDianBiaoShi, CiXu)
                    values (1001, 10, 100, 1, 2, 3, 5), (1002, 10, null, 2, null, null, 7), (2001, 20, 200, 1, null, null, 9);");
        }
    }
}
