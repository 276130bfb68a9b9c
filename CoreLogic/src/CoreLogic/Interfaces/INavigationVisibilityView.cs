/*
 * A view exposes show and hide navigation events and a setter whose visible flag defaults to true.
 */
using System;
using CoreLogic.Models;

namespace CoreLogic.Interfaces
{
    public interface INavigationVisibilityView
    {
        event EventHandler ShowNavigation;

        event EventHandler HideNavigation;

        void SetNavigationVisibility(bool visible = true);
    }
}
