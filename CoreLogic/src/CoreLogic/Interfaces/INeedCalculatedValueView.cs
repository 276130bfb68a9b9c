/*
 * Lets a view receive a calculated value as a string through AssignCalculatedValue.
 */
using COREShared.Models;

namespace CoreLogic.Interfaces
{
    public interface INeedCalculatedValueView
    {
        void AssignCalculatedValue(string newValue);
    }
}
