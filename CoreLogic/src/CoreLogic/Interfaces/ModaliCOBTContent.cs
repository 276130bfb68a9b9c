/*
 * Contract for modal content over an iCOBTViewModel: Init is awaitable and takes an AppResource
 * dictionary that is also exposed as a property, and the Finished, Next and Previous events report
 * progress to the host.
 */
using CoreLogic.ViewModels;
using CoreLogic.Models;
using CoreAngular.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface ModaliCOBTContent
    {
        string Title { get; set; }
        iCOBTViewModel VM { get; set; }
        Task Init(Dictionary<string, AppResource> _appResources);
        Dictionary<string, AppResource> AppResources { get; set; }
        event EventHandler Finished;
        event EventHandler Next;
        event EventHandler Previous;
    }
}
