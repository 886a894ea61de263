/*
 * The library's message box. Inside namespace ADMIN the global MessageBoxButtons and
 * MessageBoxIcon enums of MessageBoxEnums.cs are the ones meant; they are mapped onto the Windows
 * Forms dialog, whose answer is returned and, when AddMessagesToLog is set, written to the log.
 */
using System.Windows.Forms;

namespace ADMIN
{
    public static class MessageBox
    {
        /// <summary>
        /// Czy wstawiać komunikaty do Logu.
        /// </summary>
        public static bool AddMessagesToLog = true;

        /// <summary>
        /// Czy używać specjalnych okien dialogowych.
        /// </summary>
        public static bool CustomBoxesEnable = false;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Buttons share the Windows Forms numbers 0 to 5; None and Custom show OK. Each icon
            // is the Windows Forms value times 100, plus 1 or 2 for its synonyms.
            var przyciski = (buttons < MessageBoxButtons.OK || buttons > MessageBoxButtons.RetryCancel)
                ? System.Windows.Forms.MessageBoxButtons.OK : (System.Windows.Forms.MessageBoxButtons)buttons;
            var ikona = (System.Windows.Forms.MessageBoxIcon)((int)icon / 100);

            DialogResult wynik = System.Windows.Forms.MessageBox.Show(text, caption, przyciski, ikona);

            if(AddMessagesToLog) {
                Log.Add("[" + caption + "] " + text + " Dialog result: " + wynik.ToString());
            }
            return wynik;
        }

        public static DialogResult ShowError(string text)
        {
            return Show(text, "BŁĄD", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
