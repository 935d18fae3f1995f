namespace GarmeRo.Utils
{
    /// <summary>
    /// Active Directory check, and the agent proxy that ProxyWindow keeps for the install run.
    /// </summary>
    class ProxyUtil
    {
        public static string proxyServer;
        public static string proxyPort;
        public static string proxyUser;
        public static string proxyPassword;

        public static bool Check_ActiveDirctory()
        {
            return Util.Get_ActiveDirctory_Doamin() != null;
        }
    }
}
