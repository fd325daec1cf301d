/*
 * Takes one node number from the command line and loads the user at that node through CUser. It
 * then prints the user's name and unit, one line per row of GetUsers, and the HasOthers flag. The
 * exit code is 2 for a bad argument, 1 when GetUserInfo returns a message and 0 otherwise.
 */
using System;
using System.Data;

namespace PRITATO.KaiFaPingTai.Base.Example
{
    /// <summary> Shows the user at a node, as a page of the back end would through CUser. </summary>
    class Program
    {
        static int Main(string[] args)
        {
            long jieDianBiaoShi;
            if (args.Length != 1 || !long.TryParse(args[0], out jieDianBiaoShi))
            {
                Console.WriteLine("usage: mono ShowUser.exe JieDianBiaoShi");
                return 2;
            }

            CUser user = new CUser(jieDianBiaoShi);
            String msg = user.GetUserInfo();
            // GetUserInfo reports failure as a non-empty message rather than throwing, so the
            // properties read below are only meaningful when it returns "".
            if (msg != "")
            {
                Console.WriteLine(msg);
                return 1;
            }
            Console.WriteLine(user.MingCheng + ", " + user.DanWeiMingCheng);
            // Only the first table of the DataSet is read; its column names must match those that
            // GetUsers selects.
            foreach (DataRow row in user.GetUsers().Tables[0].Rows)
                Console.WriteLine("  " + row["JieDianBiaoShi"] + ": " + row["DanWei"] + " " + row["ZuMingCheng"]);

            Boolean hasOthers;
            user.HasOthers(out hasOthers);
            Console.WriteLine("HasOthers: " + hasOthers);
            return 0;
        }
    }
}
