/*
 * Reads application settings from the configuration file's appSettings, each key being a shared
 * prefix plus a suffix. Every reader returns a fallback rather than failing when the key is
 * absent.
 */
#region 头/自身引用
using System;
using System.Configuration;
#endregion
namespace PRITATO.KaiFaPingTai.Base
{
    /// <summary>
    /// CAppConfig 的摘要说明。
    /// </summary>
    public class CAppConfig
    {
        /// <summary>
        /// The prefix is the same text as FuWuQiBiaoShi.
        /// </summary>
        private static string _KeyPrefix = "PRITATO_KaiFaPingTai";

        public static string FuWuQiBiaoShi = "PRITATO_KaiFaPingTai";
        public CAppConfig()
        {
        }
        public static string GetDocRootPath()
        {
            string strPath = "";
            // Keys are built from the prefix, for example PRITATO_KaiFaPingTai_DocPath. A missing
            // key gives an empty path.
            strPath = ConfigurationManager.AppSettings[_KeyPrefix + "_DocPath"];
            if (strPath == null) strPath = "";
            return strPath;
        }

        public static bool IsWriteDebugLog()
        {
            string strIsWrite = "";
            strIsWrite = ConfigurationManager.AppSettings[_KeyPrefix + "_IsWriteDebugLog"];
            try
            {
                // Only "true" or "false", in any case, parses. A missing key converts to false,
                // and other text throws and lands in the catch, which also returns false.
                return System.Convert.ToBoolean(strIsWrite);
            }
            catch
            {
                return false;
            }
        }

        public static string DebugLogPath()
        {
            string strPath = "";
            strPath = ConfigurationManager.AppSettings[_KeyPrefix + "_LogPath"];
            // A missing log path falls back to a fixed directory, but an empty value is returned
            // as it is.
            if (strPath == null) strPath = "C:\\KaiFaPingTai";
            return strPath;
        }
    }
}
