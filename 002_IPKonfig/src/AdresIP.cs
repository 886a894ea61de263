/*
 * Holds one saved IP setup for a network adapter: a name, the adapter key in Karta, a static
 * address, mask, gateway and two DNS servers, plus a DHCP flag. Every constructor goes through
 * Init, so all fields are set in one place. ToString resolves the adapter from Karta and shows
 * either the static IP or "DHCP".
 */
using Microsoft.Win32;
using ADMIN;

namespace IP_Konfig
{
    public class AdresIP
    {
        /// <summary>
        /// -1 means no ID yet; the owning list assigns the real one.
        /// </summary>
        public int ID = -1;
        public string Nazwa = "";
        public string Karta = "";
        public string IP = "";
        public string Maska = "";
        public string Brama = "";
        public string DNS1 = "";
        public string DNS2 = "";
        public bool DHCP = true;

        public AdresIP()
        {
            // DHCP ends up false here, which overrides the field's initial value of true.
            Init(-1, false, "", "", "", "", "", "", "");
        }
        public AdresIP(string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            Init(-1, false, nazwa, karta, ip, maska, brama, dns1, dns2);
        }
        public AdresIP(bool dhcp, string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            Init(-1, dhcp, nazwa, karta, ip, maska, brama, dns1, dns2);
        }
        public AdresIP(int id, bool dhcp, string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            Init(id, dhcp, nazwa, karta, ip, maska, brama, dns1, dns2);
        }

        void Init(int id, bool dhcp, string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            ID = id;
            Nazwa = nazwa;
            Karta = karta;
            IP = ip;
            Maska = maska;
            Brama = brama;
            DNS1 = dns1;
            DNS2 = dns2;
            DHCP = dhcp;
        }
        public AdresIP(AdresIP ip)
        {
            // Copies every field, ID included, so the copy matches the same list entry when passed
            // to Edit.
            Init(ip.ID, ip.DHCP, ip.Nazwa, ip.Karta, ip.IP, ip.Maska, ip.Brama, ip.DNS1, ip.DNS2);
        }
        public override string ToString()
        {
            // Each call looks the adapter up again through WMI using Karta.
            var nic = NICs.getNIC_by_WMI(this.Karta);

            if (!this.DHCP)
                return $"{Nazwa}: {nic} -> {IP}";
            return $"{Nazwa}: {nic} -> DHCP";
        }
    }
}
