/*
 * Supplies a base URL string through one parameterless Get call.
 */
namespace CoreLogic.Interfaces
{
    public interface IBaseUrl
    {
        string Get();
    }
}
