/// <summary>
/// Icon kinds a dialog can show, with none meaning no image.
/// </summary>
public enum ImageType
{
    Delete,
    Error,
    Warning,
    Question,
    Informaction,
    Restricted,
    Stop,
    Check,
    Refresh,
    VALDATIA,
    Database,
    none
}
