/*
 * Tests for saving, reloading and displaying address entries (AdresyIP) and for the Form1 window
 * that edits them. Each test first calls TempFolder.New, which points INIT.myPath at a fresh empty
 * folder and loads a new Config.ini. Entries from one test therefore never reach another, and the
 * assembly-wide CollectionBehavior setting runs tests one at a time over that shared static state.
 * A reload through Config.Load_config followed by a new AdresyIP checks what was persisted, not
 * what is still held in memory.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ADMIN;
using IP_Konfig;

namespace Tests
{
    public class IpKonfigTests
    {
        [Fact]
        public void SavedEntriesPrintWithTheirAdapter()
        {
            TempFolder.New();
            var adresy = new AdresyIP();
            // Arguments are id, DHCP flag, name, adapter, IP, then further address fields; an id
            // of -1 appends with the next id.
            adresy.Add(-1, false, "Biuro", "lo", "10.0.0.5", "255.0.0.0", "10.0.0.1", "", "");
            adresy.Add(-1, true, "Dom", "brak0", "", "", "", "", "");
            // Writing and then reloading makes the assertion below read the entries back from
            // disk.
            Config.WriteConfig();
            Config.Load_config(true, false, true);

            var wczytane = new AdresyIP().adresyIP.Select(a => a.ToString()).ToArray();
            // "lo" is printed plainly, "brak0" is wrapped in the "[... - nie znaleziono]" marker,
            // and a DHCP entry shows "DHCP" in place of an IP.
            Assert.Equal(new[] { "Biuro: lo -> 10.0.0.5", "Dom: [brak0 - nie znaleziono] -> DHCP" }, wczytane);
        }

        [Fact]
        public void AddEditAndRemoveKeepIdsAndSurviveAReload()
        {
            string path = TempFolder.New();
            var adresy = new AdresyIP();
            // Add returns the id it assigned; the requested 99 is ignored and the next sequential
            // id, 1, is given instead.
            Assert.Equal(0, adresy.Add(-1, true, "A", "lo", "", "", "", "", ""));
            Assert.Equal(1, adresy.Add(99, true, "B", "lo", "", "", "", "", ""));
            Assert.Equal(2, adresy.Add(-1, true, "C", "lo", "", "", "", "", ""));
            adresy.remove(1);
            // Ids are not reused within a session: after removing 1, the next Add gets 3, not 1.
            Assert.Equal(3, adresy.Add(-1, true, "D", "lo", "", "", "", "", ""));

            adresy.Edit(2, false, "C2", "lo", "1.2.3.4", "", "", "", "");
            // Editing an id that does not exist (50) adds a new entry and returns the next id, 4.
            Assert.Equal(4, adresy.Edit(50, true, "E", "lo", "", "", "", "", ""));
            // The reload below expects every edit made above, so UNLOAD must be what writes them
            // out.
            INIT.UNLOAD();

            Config.Load_config(true, false, true);
            var wczytane = new AdresyIP().adresyIP;
            Assert.Equal(new[] { "A", "C2", "D", "E" }, wczytane.Select(a => a.Nazwa));
            // After a reload, ids are renumbered 0..3 in list order, so the gaps left by the
            // removal and the unused ids disappear.
            Assert.Equal(new[] { 0, 1, 2, 3 }, wczytane.Select(a => a.ID));
            Assert.Equal("1.2.3.4", wczytane[1].IP);
            Assert.False(wczytane[1].DHCP);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single throws if the name is missing or matches more
            // than one control.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void WindowListsAddsSavesAndRemovesEntries()
        {
            TempFolder.New();
            new AdresyIP().Add(-1, true, "Zapisany", "lo", "", "", "", "", "");

            using(var form = new Form1()) {
                // Show raises the form's Load event, after which the list must already hold the
                // entry saved above.
                form.Show();
                var list = Find<ListBox>(form, "listAdresy");
                Assert.Equal(new[] { "Zapisany: lo -> DHCP" }, list.Items.Cast<object>().Select(o => o.ToString()));

                Find<TextBox>(form, "tbNazwa").Text = "Nowy";
                Find<TextBox>(form, "tbKarta").Text = "lo";
                Find<TextBox>(form, "tbIP").Text = "192.168.1.10";
                Find<CheckBox>(form, "cbDHCP").Checked = false;
                Find<Button>(form, "btnDodaj").PerformClick();
                Assert.Equal("Nowy: lo -> 192.168.1.10", list.Items[1].ToString());

                // Selecting a list row copies that entry into the edit fields, as the next two
                // asserts check.
                list.SelectedIndex = 0;
                Assert.Equal("Zapisany", Find<TextBox>(form, "tbNazwa").Text);
                Assert.True(Find<CheckBox>(form, "cbDHCP").Checked);
                Find<TextBox>(form, "tbNazwa").Text = "Zmieniony";
                Find<Button>(form, "btnZapisz").PerformClick();
                Assert.Equal("Zmieniony: lo -> DHCP", list.Items[0].ToString());

                list.SelectedIndex = 1;
                Find<Button>(form, "btnUsun").PerformClick();
                Assert.Single(list.Items);
            }
            // Runs after the form is disposed, so it proves that the edit and the removal were
            // persisted.
            Assert.Equal(new[] { "Zmieniony" }, new AdresyIP().adresyIP.Select(a => a.Nazwa));
        }
    }
}
