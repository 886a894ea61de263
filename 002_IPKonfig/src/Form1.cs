/*
 * Lets the user browse and edit the network settings held by AdresyIP. The constructor loads them
 * and fills the list, and picking an entry copies it into the fields. Each of the three buttons
 * builds an AdresIP from the fields and passes it to Add, Edit or remove, then the list is
 * rebuilt. Odswiez clears and refills the list, so after every button the selection is gone while
 * the fields keep their text.
 */
using System;
using System.Windows.Forms;

namespace IP_Konfig
{
    /// <summary>
    /// Okno główne: lista zapisanych ustawień sieci z Config.ini i pola jednego ustawienia.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sekcja programu w pliku Config.ini.
        /// </summary>
        public static string section = "IP_KONFIG";

        private AdresyIP adresy;

        public Form1()
        {
            InitializeComponent();
            adresy = new AdresyIP();
            Odswiez();
        }

        private void Odswiez()
        {
            listAdresy.Items.Clear();
            foreach(var adres in adresy.adresyIP) {
                listAdresy.Items.Add(adres);
            }
        }

        private AdresIP zPol()
        {
            var wybrany = listAdresy.SelectedItem as AdresIP;
            // With nothing selected the ID is -1, for example after Odswiez has cleared the
            // selection.
            return new AdresIP(wybrany == null ? -1 : wybrany.ID, cbDHCP.Checked, tbNazwa.Text, tbKarta.Text,
                tbIP.Text, tbMaska.Text, tbBrama.Text, tbDNS1.Text, tbDNS2.Text);
        }

        private void listAdresy_SelectedIndexChanged(object sender, EventArgs e)
        {
            var adres = listAdresy.SelectedItem as AdresIP;
            // A cleared selection leaves the fields untouched.
            if(adres == null) return;
            tbNazwa.Text = adres.Nazwa;
            tbKarta.Text = adres.Karta;
            tbIP.Text = adres.IP;
            tbMaska.Text = adres.Maska;
            tbBrama.Text = adres.Brama;
            tbDNS1.Text = adres.DNS1;
            tbDNS2.Text = adres.DNS2;
            cbDHCP.Checked = adres.DHCP;
        }

        private void btnDodaj_Click(object sender, EventArgs e)
        {
            adresy.Add(zPol());
            Odswiez();
        }

        private void btnZapisz_Click(object sender, EventArgs e)
        {
            adresy.Edit(zPol());
            Odswiez();
        }

        private void btnUsun_Click(object sender, EventArgs e)
        {
            var adres = listAdresy.SelectedItem as AdresIP;
            if(adres == null) return;
            adresy.remove(adres.ID);
            Odswiez();
        }
    }
}
