/*
 * Holds the locally stored mobile assessments, both as a flat list and grouped by stage for a
 * grouped list view. The constructor sets empty collections and then starts a background task that
 * reads the assessments from the local database. That task replaces both properties, so bound
 * views first see empty lists and then the loaded ones once PropertyChanged fires.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Collections.ObjectModel;

using CoreLogic.ViewModels;
using CoreLogic.Services;
using static CoreLogic.Models.CoreOSBridge;

using CoreLogic.Models.Data;
using System.Linq;

using CoreLogic.Helpers;
using System.Threading.Tasks;

namespace CoreLogic
{
    public class TestAssessmentsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The properties wrap these fields and notify only when a different instance is assigned,
        /// so changes to items inside a collection do not pass through these setters.
        /// </summary>
        private ObservableCollection<MobileAssessment> _assessments;
        private ObservableCollection<ListViewGroup<int, MobileAssessment>> _assessmentsGrouped;
        private COREViewModel _coreViewModel;
        private ObservableCollection<MobileEventSchedule> _eventSchedules;

        public ObservableCollection<MobileAssessment> Assessments
        {
            get
            {
                return _assessments;
            }

            set
            {
                if (Equals(_assessments, value)) return;
                _assessments = value;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<ListViewGroup<int, MobileAssessment>> AssessmentsGrouped
        {
            get
            {
                return _assessmentsGrouped;
            }

            set
            {
                if (Equals(_assessmentsGrouped, value)) return;
                _assessmentsGrouped = value;
                NotifyPropertyChanged();
            }
        }

        public COREViewModel COREViewModel
        {
            get
            {
                return _coreViewModel;
            }

            set
            {
                if (Equals(_coreViewModel, value)) return;
                _coreViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<MobileEventSchedule> EventSchedules
        {
            get
            {
                return _eventSchedules;
            }

            set
            {
                if (Equals(_eventSchedules, value)) return;
                _eventSchedules = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///  Initialize Inner ViewModels
        /// </summary>
        public TestAssessmentsViewModel(COREViewModel _vm)
        {
            // Empty collections are assigned first, so bindings have non-null collections while
            // the load runs.
            this.COREViewModel = _vm;
            this.Assessments = new ObservableCollection<MobileAssessment>();
            this.AssessmentsGrouped = new ObservableCollection<ListViewGroup<int, MobileAssessment>>();

            // The task is not awaited, so the constructor returns before any data arrives and the
            // property setters later run on a thread-pool thread.
            Task.Run(async () =>
            {
                var aList = await COREViewModel.COREContext.GetMobileAssessments();

                this.Assessments = new ObservableCollection<MobileAssessment>(aList);
                // Sorting by OrderPriority comes before grouping, so items in each stage group
                // keep priority order and groups appear in the order of their first item. For
                // example, priorities 1 (stage 2), 2 (stage 1) and 3 (stage 2) give group 2 with
                // items 1 and 3, then group 1 with item 2.
                var grouped =
                    from a in this.Assessments.OrderBy(a => a.OrderPriority)
                    group a by a.StageId into aGroup
                    select new ListViewGroup<int, MobileAssessment>(aGroup.Key, aGroup);
                this.AssessmentsGrouped = new ObservableCollection<ListViewGroup<int, MobileAssessment>>(grouped);

            }).ConfigureAwait(false);
        }
    }
}
