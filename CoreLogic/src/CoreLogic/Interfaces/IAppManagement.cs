namespace CoreLogic.Interfaces
{
    /// <summary>
    /// The platform's app management, handed on through CoreOSBridge.
    /// </summary>
    public interface IAppManagement
    {
    }
}
