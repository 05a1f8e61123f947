namespace PELRINEX.Libs
{
    /// <summary>
    /// Marks a singleton class.
    /// </summary>
    public interface ISingleton
    {
    }
}
