/*
 * Keeps the list of saved IP setups in the config store as one XML value, "Adresy_IP", under
 * Form1.section. The constructor loads and renumbers the list. Add, Edit and remove change the
 * list in memory and then call Save, which writes the whole list back. Entries are matched by
 * their ID field, not by their position in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using ADMIN;

namespace IP_Konfig
{
    public class AdresyIP
    {
        public List<AdresIP> adresyIP;

        public AdresyIP()
        {
            adresyIP = new List<AdresIP>();
            string values = Config.ReadMultiLineValue(Form1.section, "Adresy_IP", "");
            if (!string.IsNullOrEmpty(values))
            {
                // Only a non-empty stored value is deserialized; otherwise the empty list from
                // above stays.
                adresyIP = (List<AdresIP>)PROCKI.XmlToObject(typeof(List<AdresIP>), values);
            }
            if (adresyIP.Count > 0)
            {
                // IDs are reset to list positions on every load, so stored IDs 3 and 7 become 0
                // and 1.
                for (int i = 0; i < adresyIP.Count; i++)
                {
                    adresyIP[i].ID = i;
                }
            }
        }
        public void Save()
        {
            string xmlStr = "";
            // An empty list is saved as an empty string, which the constructor reads back as no
            // entries.
            if (adresyIP != null && adresyIP.Count > 0)
            {
                xmlStr = PROCKI.ObjectToXML(adresyIP);
            }
            Config.WriteMultiLineValue(Form1.section, "Adresy_IP", xmlStr);
        }
        public int Add(AdresIP newIP)
        {
            // Any incoming ID is ignored and replaced with the highest existing ID plus one. For
            // example, IDs 0, 2 and 5 give 6, and an empty list gives 0.
            newIP.ID = 0;
            foreach (var adres in adresyIP)
            {
                if (adres.ID >= newIP.ID)
                {
                    newIP.ID = adres.ID + 1;
                }
            }
            adresyIP.Add(newIP);
            Save();
            return newIP.ID;
        }
        public int Add(int id, bool dhcp, string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            // The id passed in is overwritten by Add.
            AdresIP newIP = new AdresIP(id, dhcp, nazwa, karta, ip, maska, brama, dns1, dns2);
            return Add(newIP);
        }
        public int Edit(AdresIP newIP)
        {
            return Edit(newIP.ID, newIP.DHCP, newIP.Nazwa, newIP.Karta, newIP.IP, newIP.Maska, newIP.Brama, newIP.DNS1, newIP.DNS2);
        }
        public int Edit(int id, bool dhcp, string nazwa, string karta, string ip, string maska, string brama, string dns1, string dns2)
        {
            // A negative id or an empty list is handled as a new entry.
            if (id < 0 || adresyIP.Count < 1)
            {
                return Add(id, dhcp, nazwa, karta, ip, maska, brama, dns1, dns2);
            }
            int found_index = -1;
            for (int i = 0; i < adresyIP.Count; i++)
            {
                if (adresyIP[i].ID == id)
                {
                    found_index = i;
                    break;
                }
            }
            if (found_index < 0)
            {
                // An id with no matching entry is also added, and it gets a fresh ID rather than
                // the one asked for.
                return Add(id, dhcp, nazwa, karta, ip, maska, brama, dns1, dns2);
            }

            adresyIP[found_index].DHCP = dhcp;
            adresyIP[found_index].Nazwa = nazwa;
            adresyIP[found_index].Karta = karta;
            adresyIP[found_index].IP = ip;
            adresyIP[found_index].Maska = maska;
            adresyIP[found_index].Brama = brama;
            adresyIP[found_index].DNS1 = dns1;
            adresyIP[found_index].DNS2 = dns2;
            Save();
            // Returns the list index, not the ID. After a removal, the two can differ.
            return found_index;
        }

        public void remove(int ID)
        {
            if (adresyIP.Count > 0)
            {
                foreach (var adres in adresyIP)
                {
                    if (adres.ID == ID)
                    {
                        // The break is needed because changing the list during the foreach would
                        // throw on the next step.
                        adresyIP.Remove(adres);
                        break;
                    }
                }               
            }
            // Saves even when no entry matched.
            Save();
        }
    }
}
