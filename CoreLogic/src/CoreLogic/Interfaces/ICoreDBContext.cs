/*
 * Hands out a CoreDBContext asynchronously, so callers await it before use.
 */
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface ICoreDBContext
    {
        Task<CoreDBContext> GetCoreDBContext();
    }
}
