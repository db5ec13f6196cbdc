/*
 * A developer screen with two lists. Pressing a vehicle cell records that vehicle as the target,
 * and pressing an event cell posts that emotion event for the recorded vehicle to the emotion
 * service. The event list is filled from the VehicleEmotionEvent enum by setting its data source's
 * enum type.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Models;
using Cyvavio.DriveEngine.EmotionService;

namespace Cyvavio.Dev {
    public class Soundboard_VehicleVO_ViewController : ViewController {

        [SerializeField]
        private ListView _VehicleList;

        [SerializeField]
        private ListView _EventList;

        private Vehicle _SelectedVehicle;

        private void Start() {
            if (_VehicleList != null) {
                // The list must be set up with this binding type; any other binding casts to null
                // and the assignment below throws.
                var vehicleBinding = _VehicleList.CellBinding as Soundboard_VehicleVO_CellBinding;
                vehicleBinding.DidPressCellAction = (aVehicle, idxPath) => {
                    _SelectedVehicle = aVehicle;
                    // Selecting the row also highlights the chosen vehicle, so the screen shows
                    // which one events will target.
                    _VehicleList.SelectItemAtIndexPath(idxPath);
                };
            }

            if (_EventList != null) {
                var enumDataSource = _EventList.DataSource as Soundboard_Enum_DataSource;
                enumDataSource.EnumType = typeof(VehicleEmotionEvent);

                var eventBinding = _EventList.CellBinding as Soundboard_Enum_CellBinding;
                eventBinding.DidPressCellAction = (object enumEvent, IndexPath idxPath) => {
                    // Events pressed before any vehicle is chosen are dropped and nothing is
                    // posted.
                    if (_SelectedVehicle != null) {
                        var vehicleEvent = (VehicleEmotionEvent)enumEvent;
                        ApplicationServices.EmotionService.PostVehicleEmotionEvent(_SelectedVehicle.ModelId, vehicleEvent, false, null, null);
                    }
                };
            }
        }
    }
}
