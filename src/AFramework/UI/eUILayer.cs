/*
 * The layers CanvasManager keeps menu stacks for; Menu is the only one.
 */
namespace AFramework.UI
{
    public enum eUILayer
    {
        Menu
    }
}
