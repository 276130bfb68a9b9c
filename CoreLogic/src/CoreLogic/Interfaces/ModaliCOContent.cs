/*
 * Contract for modal content over an iCOViewModel: awaitable Init receives a dictionary of
 * AppResource entries, which is also readable and settable as AppResources, and the Finished, Next
 * and Previous events signal step changes.
 */
using CoreLogic.ViewModels;
using CoreLogic.Models;
using CoreAngular.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface ModaliCOContent
    {
        string Title { get; set; }
        iCOViewModel VM { get; set; }
        Task Init(Dictionary<string, AppResource> _appResources);
        Dictionary<string, AppResource> AppResources { get; set; }
        event EventHandler Finished;
        event EventHandler Next;
        event EventHandler Previous;
    }
}
