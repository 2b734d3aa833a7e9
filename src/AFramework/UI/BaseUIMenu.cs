namespace AFramework.UI
{
    /// <summary>
    /// A menu CanvasManager loads once and shows on its layer. Preload runs once per instance,
    /// before its first Init; Init runs on every push; UpdateUI runs when the menu comes back on
    /// top after a Pop and on CanvasManager.RefreshMenu.
    /// </summary>
    public class BaseUIMenu : BaseUIComp
    {
        public virtual void Preload()
        {
        }

        public virtual void Init(object[] initParams)
        {
        }

        public virtual void UpdateUI()
        {
        }

        public void Pop()
        {
            CanvasManager.Pop(this);
        }
    }
}
