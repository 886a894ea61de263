/// <summary>
/// Picture size choices for dialogs, with none meaning no image.
/// </summary>
public enum ImageSize
{
    Big,
    Medium,
    Small,
    none
}
