namespace CoreLogic.ViewModels
{
    /// <summary>
    /// The view models the enrollment and breath-sensor page contracts name; their pages are not
    /// part of this library.
    /// </summary>
    public class NewParticipantViewModel
    {
    }

    public class iCOBTViewModel
    {
    }

    public class iCOViewModel
    {
    }
}
