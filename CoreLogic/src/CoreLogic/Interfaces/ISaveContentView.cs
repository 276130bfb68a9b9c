/*
 * A view raises NeedSave to ask its subscriber to save content.
 */
using CoreLogic.Models;
using System;

namespace CoreLogic.Interfaces
{
    public interface ISaveContentView
    {
        event EventHandler NeedSave;
    }
}
