/*
 * Event data reporting a finished test as a success flag and an integer reading, both fixed at
 * construction.
 */
using System;

namespace CoreLogic.Interfaces
{
    public class iCOBTTestCompleteEventArgs: EventArgs
    {
        public iCOBTTestCompleteEventArgs(bool success , int reading)
        {
            this.Success = success;
            this.Reading = reading;
        }

        public bool Success { get;  }
        public int Reading { get;  }
    }
}
