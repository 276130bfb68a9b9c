/*
 * Declares an internal class with no members.
 */
namespace COREShared.Models
{
    class CoreOSBridge
    {
    }
}
