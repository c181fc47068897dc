using System.Collections;

namespace SelbeVex
{
    /*
     * A singleton class 
     */
    public sealed class SelnoviaPasswordKeeper
    {
        //Singleton instance
        private static readonly SelnoviaPasswordKeeper instance = new SelnoviaPasswordKeeper();

        //static map structure
        private static Hashtable mapMacToPassword = new Hashtable();

        //constructor
        private SelnoviaPasswordKeeper()
        {
        }

        /*
         *Instance getter 
         */
        public static SelnoviaPasswordKeeper Instance
        {
            get
            {
                return instance;
            }
        }
        /*
         * Save password into mapping structure
         */
        public void SavePassword(string mac, string password)
        {
            if (mapMacToPassword.ContainsKey(mac))
            {
                mapMacToPassword[mac] = password;
            }
            else
            {
                mapMacToPassword.Add(mac, password);
            }
        }

        /*
         * Remove a mac entry
         */
        public void RemovePassword(string mac)
        {
            if (mapMacToPassword.ContainsKey(mac))
            {
                mapMacToPassword.Remove(mac);
            }
        } 

        /*
         * Check known password list
         */
        public bool GetPassword(string mac, out string password)
        {
            password = string.Empty;

            if (!mapMacToPassword.ContainsKey(mac))
            {
                return false;
            }
            else
            {
                password = (string)mapMacToPassword[mac];
                return true;
            }
        }
    }
}
