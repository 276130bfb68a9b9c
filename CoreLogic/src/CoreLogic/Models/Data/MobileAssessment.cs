/*
 * Wraps a shared Assessment with the order priority used to sort it and a stage id.
 */
using CoreAngular.Models;
using COREShared.CoreValue;
using CoreLogic.ViewModels;
using Xamarin.Forms;

namespace CoreLogic.Models.Data
{
    public class MobileAssessment
    {
        public CoreAngular.Models.Assessment Assessment { get; set; }
        public int OrderPriority { get; set; }
        public int StageId { get; set; } //for redirect on non-scheduled events
    }
}
