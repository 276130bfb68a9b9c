/*
 * Holds a database context passed to Init and a list of intervention models.
 */
using System.Collections.Generic;

namespace CoreLogic {
    using CoreAngular.Models;
    using COREShared.CoreValue;
    using Helpers;
    using Models;
    using Models.Intervention;
    using Newtonsoft.Json;
    using Shiny;
    using Xamarin.Forms;

    public class MessageBrokerService {
        List<CoreInterventionServiceModel> InterventionsList;

        CoreDBContext COREContext;

        public void Init(CoreDBContext dbContext) {
            COREContext = dbContext;
        }

        public void InitializeInterventions() {
            // Each call replaces the list with a new one holding a single Bluetooth connectivity
            // model.
            InterventionsList = new List<CoreInterventionServiceModel>() {
                new BluetoothConnectivityInterventionModel()
            };
        }

        public void Cancel() {
        }
    }
}
