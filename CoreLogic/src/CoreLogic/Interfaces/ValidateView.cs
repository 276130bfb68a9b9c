/*
 * A view receives AppResource customizations, shows a field-required message, and accepts a
 * scheduled event id string.
 */
using System.Collections.Generic;
using CoreAngular.Models;

namespace CoreLogic.Interfaces
{
    public interface ValidateView
    {
        void specifyCustomization(Dictionary<string, AppResource> _appResources);

        void ShowFieldRequiredMessage(string message);

        void SetScheduledEventId(string AltId);
    }
}
