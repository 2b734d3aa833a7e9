namespace AFramework
{
    public interface ISaveData
    {
        object GetData();

        /// <summary>
        /// Receives the stored JSON, or an empty string when nothing was saved yet.
        /// </summary>
        void SetData(string data);
    }
}
