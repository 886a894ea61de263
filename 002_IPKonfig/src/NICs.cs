/*
 * Network adapters of this machine, looked up through System.Net.NetworkInformation (Mono has no
 * WMI).
 */
using System;
using System.Net.NetworkInformation;

namespace IP_Konfig
{
    public static class NICs
    {
        /// <summary>
        /// Nazwa karty o podanej nazwie lub opisie; karta nieznaleziona jest oznaczona.
        /// </summary>
        public static string getNIC_by_WMI(string karta)
        {
            foreach(var nic in NetworkInterface.GetAllNetworkInterfaces()) {
                if(String.Equals(nic.Name, karta, StringComparison.OrdinalIgnoreCase)
                    || String.Equals(nic.Description, karta, StringComparison.OrdinalIgnoreCase))
                    return nic.Name;
            }
            return "[" + karta + " - nie znaleziono]";
        }
    }
}
