/*
 * Holds one shared, writable log type code, initially "99".
 */
using System;

namespace PRITATO.KaiFaPingTai.Base
{
    // 静态值
    public class CStaticValue
    {
        public static String LogType = "99";
    }
}
