/*
 * Builds the menu entries from the state of a shared COREViewModel and exposes them as a bindable
 * collection. The constructor stores that view model and calls BindMenuOptions, which picks one of
 * four lists depending on whether the user is authenticated and whether a Study is selected. Lists
 * for a selected study take their text and icons from AppResources through getOptionFromDatabase.
 * They may also gain a trailing entry after an asynchronous study-feature lookup in
 * GetBluetoothOption. The property setters raise PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using CoreAngular.Models;
using COREShared;

namespace CoreLogic
{
    public class MenuViewModel : INotifyPropertyChanged
    {

        ObservableCollection<MenuOption> _options;
        /// <summary>
        /// Replaced as a whole on each rebind. The setter skips notification when the same
        /// collection instance is assigned, so a bound list refreshes only when a new collection
        /// arrives.
        /// </summary>
        public ObservableCollection<MenuOption> Options

        {
            get { return _options; }
            set
            {
                if (Equals(_options, value))
                {
                    return;
                }
                _options = value;
                NotifyPropertyChanged();
            }
        }

        Interfaces.IAuthStorage _credentialStorage;
        ViewModels.COREViewModel _coreViewModel;
        public ViewModels.COREViewModel COREViewModel
        {
            get { return _coreViewModel; }
            set
            {
                if (Equals(_coreViewModel, value))
                {
                    return;
                }
                _coreViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, so Options and
        /// COREViewModel raise events under their own names.
        /// </summary>
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// COREViewModel must be assigned before BindMenuOptions runs, because every branch reads
        /// isAuthenticated and Study from it. In the study branches BindMenuOptions awaits, and
        /// since it is async void the constructor can return before the extra entry is appended.
        /// </summary>
        public MenuViewModel(ViewModels.COREViewModel vm, Interfaces.IAuthStorage credentialStorage)
        {

            this.COREViewModel = vm;
            this._credentialStorage = credentialStorage;
            BindMenuOptions();
        }

        /// <summary>
        /// Uses the enum's name as the lookup key into AppResources. When resources are not loaded
        /// or lack the key, the entry falls back to the raw name and a fa_plus icon. For example, a
        /// missing ViewSchedule key yields Text "ViewSchedule" with Icon "fa_plus".
        /// </summary>
        MenuOption getOptionFromDatabase(MenuOption.MenuOptionEnum enumValue)
        {
            string enumName = enumValue.ToString();
            if (COREViewModel.AppResources == null || !COREViewModel.AppResources.ContainsKey(enumName))
            {
                return new MenuOption
                {
                    Text = enumName,
                    OptionType = enumValue,
                    Icon = "fa_plus"
                };
            }
            else
            {
                return new MenuOption
                {
                    Text = COREViewModel.AppResources[enumValue.ToString()].Value,
                    OptionType = enumValue,
                    Icon = COREViewModel.AppResources[enumValue.ToString()].Icon
                };
            }

        }

        /// <summary>
        /// Each run assigns a fresh collection rather than editing the previous one. Rerunning it
        /// therefore rebuilds the menu for the current login and study state.
        /// </summary>
        public async void BindMenuOptions()
        {
            if (COREViewModel.isAuthenticated)
            {
                if (COREViewModel.Study == null)
                {

                    Options = new ObservableCollection<MenuOption>()
                    {
                        new MenuOption {
                            Text = "Select Study",
                            OptionType = MenuOption.MenuOptionEnum.SelectStudy,
                            Icon = "fa_book",
							FontAttributes = new List<string>() },

                        new MenuOption {
                            Text = "Privacy Policy",
                            OptionType = MenuOption.MenuOptionEnum.PrivacyPolicy,
                            Icon = "fa_gavel",
							FontAttributes = new List<string>() },

                        new MenuOption {
                            Text = "Log Out",
                            OptionType = MenuOption.MenuOptionEnum.Logout,
                            Icon = "fa_sign_out",
							FontAttributes = new List<string>() },

                        new MenuOption {
                            Text = "Version Information",
                            OptionType = MenuOption.MenuOptionEnum.ApplicationInfo,
                            Icon = "fa_list_alt",
							FontAttributes = new List<string>() }

                    };
                }
                else
                {
                    // The list order here is the display order. Entries missing from AppResources
                    // still appear, using getOptionFromDatabase's fallback.
                    Options = new ObservableCollection<MenuOption>()
                    {
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.ViewSchedule),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.ProcessPayments),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.TestAssessments),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.Reschedule),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.PrivacyPolicy),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.Logout),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.ApplicationInfo),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.UnitTest),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.ResetApp),
                    };

                    //add bluetooth menu option if feature is selected
                    var bluetoothOption = await GetBluetoothOption();
                    // Options is assigned and notified before the await above. The list therefore
                    // shows first, and the extra entry arrives later through the collection's own
                    // change notification.
                    if (bluetoothOption != null)
                        Options.Add(bluetoothOption);

                }
            }
            else
            {
                if (COREViewModel.Study == null)
                {

                    Options = new ObservableCollection<MenuOption>()
                    {
                        new MenuOption {
                            Text = "Login",
                            OptionType = MenuOption.MenuOptionEnum.Login,
                            Icon = "fa_sign_in"
                        },

                        new MenuOption {
                            Text = "Privacy Policy",
                            OptionType = MenuOption.MenuOptionEnum.PrivacyPolicy,
                            Icon = "fa_gavel",
							FontAttributes = new List<string>() }

                    };
                }
                else
                {
                    // Unauthenticated but with a study, the same two entries are labelled from
                    // AppResources, plus the optional feature-based entry.
                    Options = new ObservableCollection<MenuOption>()
                    {
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.Login),
                        getOptionFromDatabase(MenuOption.MenuOptionEnum.PrivacyPolicy),
                    };
                    //add bluetooth menu option if feature is selected
                    var bluetoothOption = await GetBluetoothOption();
                    if (bluetoothOption != null)
                        Options.Add(bluetoothOption);
                }
            }
        }

        /// <summary>
        /// Requires COREViewModel.Study to be non-null, which holds at both call sites because they
        /// sit inside the Study != null branches. Returns null when no study feature has FeatureId
        /// 15, and both callers skip a null result.
        /// </summary>
        async Task<MenuOption> GetBluetoothOption()
        {
            var context = COREViewModel.COREContext;
            int studyId = COREViewModel.Study.Id;
            List<StudyFeature> studyFeatures = await context.GetStudyFeatures(studyId);
            bool isFeatureSelected = studyFeatures.Any(sf => sf.FeatureId == 15);//bluetooth featureid 
            if (isFeatureSelected)
            {
                return new MenuOption()
                {
                    Text = "Connect Bluetooth Devices",
                    OptionType = MenuOption.MenuOptionEnum.BlueToothDevices,
                    Icon = "fa_bluetooth_b"
                };
            }
            return null;
        }
    }
}
