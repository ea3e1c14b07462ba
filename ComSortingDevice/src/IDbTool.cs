/*
 * Declares a single database-connection check that returns a bool.
 */
namespace Com.Sorting.Device
{
    public interface IDbTool
    {
        bool GetDbConnection();
    }
}
