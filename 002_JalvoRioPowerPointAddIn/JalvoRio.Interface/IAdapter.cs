namespace JalvoRio.Interface
{
    /// <summary>
    /// Loads the feature component into a domain of its own and unloads it again.
    /// </summary>
    public interface IAdapter
    {
        void Load();
        void UnLoad();
    }
}
