namespace Melsatra.Data
{
    // Marks a database model that the extension methods below can create, save and remove.
    public interface IDataAccessObject
    {
    }
}
