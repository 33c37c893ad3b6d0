/*
 * Edits the damage record for one vehicle section. It binds four damage-type flags, the notes and
 * the section's photos to the UI. With the section-only constructor, the record is found or
 * created in InitViewModel. With the record constructor, it is supplied directly and its images
 * are wrapped at once. The flag, notes and name properties read Damage directly, so Damage must be
 * set before they are used. The close and box-tap commands publish messages through Messaging
 * carrying this section or a close request. Adding a photo appends an image to the record and
 * starts capture.
 */
using CarbonImageData = CalveTor.Carbon.Data.ImageData;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CarbonDamageType = CalveTor.Carbon.DamageType;
using CarbonDamage = CalveTor.Carbon.Data.VehicleDamage;
using CarbonDamageData = CalveTor.Carbon.Data.VehicleDamageData;
using CarbonVehicleDamageSection = CalveTor.Carbon.VehicleDamageSection;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class VehicleDamageSectionViewModel : NitrogenViewModelBase
    {
        private readonly Guid _workflowInstanceId;
        public VehicleDamageSectionViewModel(Guid workflowInstanceId, CarbonDamageData damageData, CarbonVehicleDamageSection section)
        {
            _workflowInstanceId = workflowInstanceId;
            DamageData = damageData;
            Section = section;
            // Starts empty; the record-based constructor replaces it with wrapped existing images.
            ImageViewModels = new ObservableCollection<CarbonGeneralImageCaptureViewModel>();
        }
        public VehicleDamageSectionViewModel(Guid workflowInstanceId, CarbonDamageData damageData, CarbonDamage damageSection) 
            : this (workflowInstanceId, damageData, damageSection.Section)
        {
            // Damage has to be set before the image captions are built below, because SectionName
            // reads Damage.Section.
            Damage = damageSection;
            if (Damage != null)
                ImageViewModels = new ObservableCollection<CarbonGeneralImageCaptureViewModel>(damageSection.Images.Select(i =>
                                        new CarbonGeneralImageCaptureViewModel(_workflowInstanceId, i,
                                            $"{SectionName} Damage")));
        }

        public CarbonDamage Damage { get; set; }
        public CarbonVehicleDamageSection Section { get; private set; }

        public CarbonDamageData DamageData { get; set; }

        public override void InitViewModel()
        {
            base.InitViewModel();
            if (Damage == null)
            {
                if (DamageData != null)
                {
                    // SingleOrDefault throws if two records share this section, so the damage data
                    // may hold at most one record per section.
                    Damage = DamageData.Damages.SingleOrDefault(damage => damage.Section == Section);
                }
                if (Damage == null)
                {
                    // This runs when no record was found or there is no DamageData. The new record
                    // is added to the data only when DamageData exists; otherwise only this view
                    // model holds it.
                    Damage = new CarbonDamage { Section = Section };
                    DamageData?.Damages.Add(Damage);
                }
            }
        }

        public bool IsScratch
        {
            get
            {
                return Damage.Types.HasFlag(CarbonDamageType.Scratch);
            }
            set
            {
                // Only the Scratch bit changes and the other flags are kept. For example, if Types
                // is Dent, setting true gives Dent|Scratch and setting false gives Dent again.
                // None of these flag setters raise change notifications.
                Damage.Types = value ? Damage.Types | CarbonDamageType.Scratch : Damage.Types & ~CarbonDamageType.Scratch;
            }
        }

        public bool IsDent
        {
            get { return Damage.Types.HasFlag(CarbonDamageType.Dent); }
            set { Damage.Types = value ? Damage.Types | CarbonDamageType.Dent : Damage.Types & ~CarbonDamageType.Dent; }
        }
        public bool IsRust
        {
            get { return Damage.Types.HasFlag(CarbonDamageType.Rust); }
            set { Damage.Types = value ? Damage.Types | CarbonDamageType.Rust : Damage.Types & ~CarbonDamageType.Rust; }
        }
        public bool IsPartMissing
        {
            get { return Damage.Types.HasFlag(CarbonDamageType.PartMissing); }
            set { Damage.Types = value ? Damage.Types | CarbonDamageType.PartMissing : Damage.Types & ~CarbonDamageType.PartMissing; }
        }
        public string Notes
        {
            get { return Damage.Notes; }
            set { Damage.Notes = value; }
        }

        public string SectionName => Damage.Section.ToString().SpaceInterCasedValue();

        public ImageSource DamageImageSource
        {
            get
            {
                // The marker appears only when at least one damage type is set. A section with
                // only notes or photos returns null.
                if (Damage == null || !(IsDent || IsPartMissing || IsRust || IsScratch))
                    return null;
                return ImageSource.FromResource("CalveTor.Nitrogen.Carbonite.Portable.Assets.red.x.png");
            }
        }

        public ObservableCollection<CarbonGeneralImageCaptureViewModel> ImageViewModels { get; set; }

        public RelayCommand ClosePageCommand
        {
            get
            {
                return _closePageCommand
                        ?? (_closePageCommand = new RelayCommand(
                            () =>
                            {
                                Messaging.Send(new VehicelDamageCloseSectionCommand());
                                // Since the flag setters raise no notification, the marker is
                                // refreshed here, when the section page is closed.
                                RaisePropertyChanged(()=>DamageImageSource);
                            },
                            () => CanClose));
            }
        }

        public bool CanClose => true;


        public RelayCommand AddPhotoCommand
        {
            get
            {
                return _addPhotoCommand ?? (_addPhotoCommand = new RelayCommand(
                    () =>
                    {
                        // The empty image is added to the record before the picture is taken, so
                        // it stays there if capture gives nothing.
                        // Its name is the element that the data export writes for it.
                        var image = new CarbonImageData { Name = "Image" };
                        // The empty image is stored in the record and shown in the collection
                        // before TakePicture is called, so both already hold it while capture
                        // runs.
                        Damage.Images.Add(image);
                        // This caption uses the raw enum name of Section, not SectionName as the
                        // constructor does.
                        var ivm = new CarbonGeneralImageCaptureViewModel(_workflowInstanceId, image, $"{Section} Damage");
                        ImageViewModels.Add(ivm);
                        ivm.TakePicture();
                        RaisePropertyChanged(() => ImageViewModels);
                    },
                    () => CanAddPhoto));
            }
        }
        public bool CanAddPhoto => true;

        public RelayCommand SelectImageCommand
        {
            get
            {
                return _selectImageCommand ?? (_selectImageCommand = new RelayCommand(
                                () =>
                                {

                                },
                                () => CanSelectImage));
            }
        }

        public bool CanSelectImage => true;

        public RelayCommand BoxTappedCommand
        {
            get
            {
                return _boxTappedCommand ??
                       (_boxTappedCommand = new RelayCommand(HandleBoxTapped,
                           CanExecuteBoxTapped));
            }
        }

        private bool CanExecuteBoxTapped()
        {
            return true;
        }

        private RelayCommand _closePageCommand;
        private RelayCommand _addPhotoCommand;
        private RelayCommand _selectImageCommand;
        private RelayCommand _boxTappedCommand;

        public void HandleBoxTapped()
        {
            // The message carries this view model, so its handler receives the section's record
            // and commands in one object.
            Messaging.Send(new VehicleSectionDamageShowCommand(this));
        }
    }
}
