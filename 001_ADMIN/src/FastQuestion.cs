/*
 * Possible outcomes of a dialog and how many buttons it shows.
 */
using System.Windows.Forms;

public enum FastQuestionResult
{
    none,
    button1,
    button2,
    button3,
    windowsShutdown,
    timeout
}

public enum IloscPrzyciskow
{
    jeden,
    dwa,
    trzy
}
