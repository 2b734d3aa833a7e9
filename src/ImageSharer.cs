/// <summary>
/// Holds two settings: a flag for showing a chooser and that chooser's title.
/// </summary>
internal sealed class ImageSharer
{
    internal bool withChooser;
    internal string chooserTitle;
}
