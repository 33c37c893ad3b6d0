/*
 * Holds a flag marking an item as the new-item placeholder, and a lazily created click command
 * whose action is empty and which is always enabled.
 */
using GalaSoft.MvvmLight.Command;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class VehicleDamageImageItemViewModel
    {
        private RelayCommand _clickCommand;

        public bool IsNewItemPlaceHolder { get; }

        public VehicleDamageImageItemViewModel(bool isNewItemPlaceHolder)
        {
            IsNewItemPlaceHolder = isNewItemPlaceHolder;
        }


        public RelayCommand ClickCommand => _clickCommand
                                            ?? (_clickCommand = new RelayCommand(() => { }, () => CanClose));

        /// <summary>
        /// Constant true, used as the command's can-execute check.
        /// </summary>
        public bool CanClose => true;
    }
}
