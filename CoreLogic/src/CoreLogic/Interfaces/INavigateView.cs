/*
 * A view reports navigation through events: NavigateNext, NavigatePrevious and Loaded carry
 * QuestionNavigationEventArgs, while NavigateTo uses the NavigationEventHandler delegate with
 * CoreNavigationEventArgs; Init is awaitable.
 */
using System;
using System.Threading.Tasks;
using CoreLogic.Models;

namespace CoreLogic.Interfaces
{
    public delegate void NavigationEventHandler(object sender, CoreNavigationEventArgs args);

    public interface INavigateView
    {
        event EventHandler<QuestionNavigationEventArgs> NavigateNext;

        event EventHandler<QuestionNavigationEventArgs> NavigatePrevious;

        event EventHandler<QuestionNavigationEventArgs> Loaded;

        bool NeedPostLoadNavigation();

        Task Init();

        event NavigationEventHandler NavigateTo;
    }
}
