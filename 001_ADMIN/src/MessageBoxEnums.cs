/// <summary>
/// Default-button, button-set and icon choices for the application's message box; the
/// default-button and button enums add None = -1, and the button enum adds Custom.
/// </summary>
public enum MessageBoxDefaultButton
{
    None = -1,
    Button1 = 0,
    Button2 = 256,
    Button3 = 512
}
public enum MessageBoxButtons
{
    None = -1,
    OK = 0,
    OKCancel = 1,
    AbortRetryIgnore = 2,
    YesNoCancel = 3,
    YesNo = 4,
    RetryCancel = 5,
    Custom = 6
}

public enum MessageBoxIcon
{
    None = 0,
    Hand = 1600,
    Error = 1601,
    Stop = 1602,
    Question = 3200,
    Exclamation = 0x12c0,
    Warning = 0x12c1,
    Information = 6400,
    Asterisk = 6401,
}
