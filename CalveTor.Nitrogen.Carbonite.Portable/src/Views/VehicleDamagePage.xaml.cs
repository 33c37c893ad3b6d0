/*
 * Shows a vehicle outline with a tappable marker image for each damage section and places the
 * markers over the outline for the current orientation. The constructor makes sure damage data
 * exists, then CreateAbsoluteLayout builds the background, the close button and the markers, and
 * gives each marker its own section view model built from that shared damage data. OnSizeAllocated
 * calls RefreshLayout whenever the size changes; RefreshLayout swaps the portrait or landscape
 * outline and moves every marker through LayoutControl. Messages open a section page modally,
 * close it, or close this page, and Cleanup or the close message removes the subscriptions.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
    public partial class VehicleDamagePage
    {
        /// <summary>
        /// One marker image per damage section. CreateControl creates and binds each one, and
        /// RefreshLayout moves each one for the current orientation.
        /// </summary>
        Image _checkBoxRightFrontBumper;
        Image _checkBoxRightRearBumper;
        Image _checkBoxLeftFrontBumper;
        Image _checkBoxRightFrontWheel;
        Image _checkBoxLeftRearBumper;
        Image _checkBoxCenterFrontBumper;
        Image _checkBoxCenterRearBumper;
        Image _checkBoxRightFrontFender;
        Image _checkBoxRightRearFender;
        Image _checkBoxRightRearWheel;
        Image _checkBoxLeftFrontFender;
        Image _checkBoxLeftRearFender;
        Image _checkBoxRightFrontWindow;
        Image _checkBoxRightFrontDoor;
        Image _checkBoxRightRearWindow;
        Image _checkBoxRightRearDoor;
        Image _checkBoxLeftFrontWindow;
        Image _checkBoxLeftFrontDoor;
        Image _checkBoxLeftRearWindow;
        Image _checkBoxLeftRearDoor;
        Image _checkBoxLeftFrontWheel;
        Image _checkBoxLeftRearWheel;
        Image _checkBoxRightFrontHeadLight;
        Image _checkBoxLeftFrontHeadLight;
        Image _checkBoxRightRearBrakeLight;
        Image _checkBoxLeftRearBrakeLight;
        Image _checkBoxFrontBonnet;
        Image _checkBoxFrontWindscreen;
        Image _checkBoxRoof;
        Image _checkBoxRearWindow;
        Image _checkBoxBoot;

        System.Random _random = new System.Random(DateTime.Now.Millisecond);
        /// <summary>
        /// Last size seen by OnSizeAllocated, kept so the layout is only redone when the size
        /// actually changes.
        /// </summary>
        double width;
        double height;
        /// <summary>
        /// Offsets of each marker from the centre of the outline, as fractions of the layout, later
        /// scaled by 0.95 in LayoutControl. Side margins run across the vehicle, and front margins
        /// run along it toward the front or rear, depending on the position passed with them.
        /// </summary>
        double wheelSideMargin = 0.485;
        double frontWheelFrontMargin = 0.25;
        double rearWheelFrontMargin = 0.21;
        double frontBumperCornerSideMargin = 0.408;
        double frontBumperCornerFrontMargin = 0.35;
        double rearBumperCornerSideMargin = 0.43;
        double rearBumperCornerFrontMargin = 0.325;
        double frontBumperCenterFrontMargin = 0.415;
        double rearBumperCenterFrontMargin = 0.45;
        double rearDoorFrontMargin = 0.08;
        double frontDoorFrontMargin = 0.075;
        double doorSideMargin = 0.395;
        double frontWindowFrontMargin = 0.075;
        double windowSideMargin = 0.275;
        double rearBootFrontMargin = 0.36;
        double rearWindowFrontMargin = 0.08;
        double rearWindscreenFrontMargin = 0.255;
        double roofFrontMargin = 0.07;
        double frontWindscreenFrontMargin = 0.15;
        double bonnetFrontMargin = 0.325;
        double rearBrakeLightFrontMargin = 0.35;
        double rearBrakeLightSideMargin = 0.2;
        double frontHeadLightFrontMargin = 0.395;
        double frontHeadLightSideMargin = 0.215;
        double fenderSideMargin = 0.36;
        double frontFenderFrontMargin = 0.24;
        double rearFenderFrontMargin = 0.225;
        private Image _backgroundImage;
        private Button _closeButton;
        /// <summary>
        /// Page-level view model; it supplies the workflow instance id and the damage data to every
        /// section view model.
        /// </summary>
        private readonly CarbonVehicleDamageViewModel _vehicleDamageViewModel;
        /// <summary>
        /// Quadrant of the outline a marker is placed in. A Left or Right case with a side offset
        /// of 0 puts the marker on the centre line, and Center ignores both offsets.
        /// </summary>
        public enum RelativePosition
        {
            Center,
            RightFront,
            RightRear,
            LeftFront,
            LeftRear
        };
        public VehicleDamagePage(CarbonVehicleDamageViewModel carbonVehicleDamageViewModel)
        {
            _vehicleDamageViewModel = carbonVehicleDamageViewModel;

            // Damage reads through the view model, so a missing value is replaced by writing a new
            // data object back into the view model's workflow data instance. This must happen
            // before CreateAbsoluteLayout, because each marker's section view model is built from
            // this shared object.
            if (this.Damage == null)
            {
                Damage = new CalveTor.Carbon.Data.VehicleDamageData();
            }

            // Markers are built before the page binding context is set. They carry their own
            // section view models, while the close button has none and resolves its binding
            // against the context set below.
            Content = CreateAbsoluteLayout();

            InitializeComponent();

            BindingContext = carbonVehicleDamageViewModel;
            // Subscriptions stay until Cleanup or a close message removes them.
            SubscribeToMessages();
        }

        public void Cleanup()
        {
            UnsubscribeFromMessages();
        }

        /// <summary>
        /// Adds children in drawing order, background first, so the close button and markers are
        /// drawn over it. Bounds given here are starting values only; RefreshLayout sets the real
        /// positions once a size is known.
        /// </summary>
        AbsoluteLayout CreateAbsoluteLayout()
        {
            var layout = new AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            _backgroundImage = new Image()
            {
                Aspect = Aspect.Fill
            };
            // SizeProportional with width and height of 1 stretches the background over the whole
            // layout, and Aspect.Fill lets the image distort to fit.
            layout.Children.Add(_backgroundImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);


            _closeButton = new Button()
            {
                Text = "X",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // ClosePageCommand is looked up on the page's binding context, the
            // CarbonVehicleDamageViewModel.
            _closeButton.SetBinding(Button.CommandProperty, "ClosePageCommand", BindingMode.OneWay);
            _closeButton.SetDynamicResource(StyleProperty, "VehicleDamageCloseButton");
            // Empty bounds for now; RefreshLayout places the button at the top left or the top
            // right.
            layout.Children.Add(_closeButton, default(Rectangle), AbsoluteLayoutFlags.PositionProportional);

            // Each CreateControl call adds one marker to the layout and looks up that section's
            // existing damage entry.
            _checkBoxRightFrontWheel = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontWheel);
            _checkBoxRightRearWheel = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearWheel);
            _checkBoxLeftFrontWheel = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontWheel);
            _checkBoxLeftRearWheel = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearWheel);

            _checkBoxRightFrontBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontBumper);
            _checkBoxRightRearBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearBumper);
            _checkBoxLeftFrontBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontBumper);
            _checkBoxLeftRearBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearBumper);

            _checkBoxCenterFrontBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.FrontBumper);
            _checkBoxCenterRearBumper = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RearBumper);

            _checkBoxRightFrontFender = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontFender);
            _checkBoxRightRearFender = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearFender);
            _checkBoxLeftFrontFender = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontFender);
            _checkBoxLeftRearFender = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearFender);

            _checkBoxRightFrontWindow = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontWindow);
            _checkBoxRightFrontDoor = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontDoor);
            _checkBoxRightRearWindow = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearWindow);
            _checkBoxRightRearDoor = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearDoor);
            _checkBoxLeftFrontWindow = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontWindow);
            _checkBoxLeftFrontDoor = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontDoor);
            _checkBoxLeftRearWindow = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearWindow);
            _checkBoxLeftRearDoor = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearDoor);

            _checkBoxRightFrontHeadLight = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightFrontHeadlight);
            _checkBoxLeftFrontHeadLight = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftFrontHeadlight);
            _checkBoxRightRearBrakeLight = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RightRearBrakeLight);
            _checkBoxLeftRearBrakeLight = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.LeftRearBrakeLight);

            _checkBoxFrontBonnet = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.FrontBonnet);
            _checkBoxFrontWindscreen = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.FrontWindscreen);
            _checkBoxRoof = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.Roof);
            _checkBoxRearWindow = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RearWindow);
            _checkBoxBoot = CreateControl(layout, CalveTor.Carbon.VehicleDamageSection.RearBoot);

            return layout;
        }

        void SubscribeToMessages()
        {
            // A show message opens the section page carried by the message, a close-section
            // message pops the top modal page, and a close message tears down this page.
            Messaging.Subscribe<VehicleSectionDamageShowCommand>(this, HandleVehicleSectionDamageShowCommand);
            Messaging.Subscribe<VehicelDamageCloseSectionCommand>(this, HandleVehicelDamageCloseSectionCommand);
            Messaging.Subscribe<VehicleDamageCloseCommand>(this, HandleVehicleDamageCloseCommand);
        }

        void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<VehicleSectionDamageShowCommand>(this);
            Messaging.Unsubscribe<VehicelDamageCloseSectionCommand>(this);
            Messaging.Unsubscribe<VehicleDamageCloseCommand>(this);
        }

        void HandleVehicelDamageCloseSectionCommand(VehicelDamageCloseSectionCommand obj)
        {
            this.Navigation.PopModalAsync();
        }

        void HandleVehicleDamageCloseCommand(VehicleDamageCloseCommand obj)
        {
            // Runs on the UI thread because it changes navigation. Subscriptions are removed
            // first, so no further messages reach the page once it starts closing.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.UnsubscribeFromMessages();
                this.Navigation.PopModalAsync();
            });
        }

        void HandleVehicleSectionDamageShowCommand(VehicleSectionDamageShowCommand obj)
        {
            var page = new VehicleDamageSectionPage();
            // InitViewModel runs before the view model becomes the binding context of the new
            // page.
            obj.ViewModel.InitViewModel();
            page.BindingContext = obj.ViewModel;
            Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Creates one 30 by 30 marker image, adds it to the layout, and gives it a section view
        /// model as binding context. The image's source binding and its tap command binding are
        /// resolved against that view model.
        /// </summary>
        Image CreateControl(AbsoluteLayout layout, CalveTor.Carbon.VehicleDamageSection section)
        {
            var image = new Image();

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "BoxTappedCommand");
            // The image's Id is passed as the tap parameter, so the command receives the identity
            // of the tapped marker.
            tap.CommandParameter = image.Id;

            image.GestureRecognizers.Add(tap);

            image.BackgroundColor = Color.Transparent;

            // DamageImageSource comes from the section view model, so the marker picture follows
            // that section's state.
            image.SetBinding(Image.SourceProperty, "DamageImageSource");

            // These requests fix the size that AutoSize resolves to after RefreshLayout replaces
            // the initial bounds.
            image.WidthRequest = 30;
            image.HeightRequest = 30;

            layout.Children.Add(image, new Rectangle(0, 0, 30, 30), AbsoluteLayoutFlags.PositionProportional);

            // Gives null when Damage or Damages is null or when nothing matches. SingleOrDefault
            // throws if two entries share the same section.
            var vehicleDamage = this.Damage?.Damages?.SingleOrDefault(d => d.Section == section);

            // With no existing entry, the view model is created from the section alone; otherwise
            // it wraps the found entry. Both forms receive the shared damage data object.
            var viewModel = vehicleDamage == null ?
                new VehicleDamageSectionViewModel(_vehicleDamageViewModel.WorkflowInstanceId, this.Damage, section) :
                new VehicleDamageSectionViewModel(_vehicleDamageViewModel.WorkflowInstanceId, this.Damage, vehicleDamage);

            image.BindingContext = viewModel;

            return image;
        }

        /// <summary>
        /// Reads and writes the value held by the page view model's workflow data instance, so the
        /// page and all section view models share one object. The getter returns null if the view
        /// model or the instance is null.
        /// </summary>
        public CalveTor.Carbon.Data.VehicleDamageData Damage { get { return (CalveTor.Carbon.Data.VehicleDamageData)_vehicleDamageViewModel?.WorkflowDataInstance?.Value; } set { _vehicleDamageViewModel.WorkflowDataInstance.Value = value; } }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Layout is redone only when the size changes. A square size counts as portrait
            // because the landscape check is strict.
            if (this.width != width || this.height != height)
            {
                this.width = width;
                this.height = height;
                var isLandscape = height < width;

                RefreshLayout(isLandscape);
            }
        }

        void RefreshLayout(bool isLandscape)
        {
            // Reasserts the full-size background bounds before swapping the image.
            AbsoluteLayout.SetLayoutBounds(_backgroundImage, new Rectangle(0, 0, 1, 1));

            var orientation = isLandscape ? "landscape" : "portrait";
            // The embedded resource is picked by orientation: the landscape outline when the page
            // is wider than it is tall, otherwise the portrait one.
            _backgroundImage.Source = Xamarin.Forms.ImageSource.FromResource($"CalveTor.Nitrogen.Carbonite.Portable.Assets.vehicle.outline.{orientation}.jpg");

            // A proportional x of 0 pins the button to the left edge in landscape, and 1 pins it
            // to the right edge in portrait, both at the top.
            AbsoluteLayout.SetLayoutBounds(_closeButton, new Rectangle(isLandscape ? 0 : 1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontWheel, wheelSideMargin, frontWheelFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearWheel, wheelSideMargin, rearWheelFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontWheel, wheelSideMargin, frontWheelFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearWheel, wheelSideMargin, rearWheelFrontMargin, isLandscape);

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontBumper, frontBumperCornerSideMargin, frontBumperCornerFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearBumper, rearBumperCornerSideMargin, rearBumperCornerFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontBumper, frontBumperCornerSideMargin, frontBumperCornerFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearBumper, rearBumperCornerSideMargin, rearBumperCornerFrontMargin, isLandscape);

            // Centre-line parts use a side offset of 0, so the Left quadrant only chooses front or
            // rear; in portrait their x stays 0.5.
            LayoutControl(RelativePosition.LeftFront, _checkBoxCenterFrontBumper, 0, frontBumperCenterFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxCenterRearBumper, 0, rearBumperCenterFrontMargin, isLandscape);

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontHeadLight, frontHeadLightSideMargin, frontHeadLightFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearBrakeLight, rearBrakeLightSideMargin, rearBrakeLightFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontHeadLight, frontHeadLightSideMargin, frontHeadLightFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearBrakeLight, rearBrakeLightSideMargin, rearBrakeLightFrontMargin, isLandscape);

            LayoutControl(RelativePosition.LeftFront, _checkBoxFrontBonnet, 0, bonnetFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxFrontWindscreen, 0, frontWindscreenFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxRoof, 0, roofFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxRearWindow, 0, rearWindscreenFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxBoot, 0, rearBootFrontMargin, isLandscape);

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontWindow, windowSideMargin, frontWindowFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearWindow, windowSideMargin, rearWindowFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontWindow, windowSideMargin, frontWindowFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearWindow, windowSideMargin, rearWindowFrontMargin, isLandscape);

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontDoor, doorSideMargin, frontDoorFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearDoor, doorSideMargin, rearDoorFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontDoor, doorSideMargin, frontDoorFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearDoor, doorSideMargin, rearDoorFrontMargin, isLandscape);

            LayoutControl(RelativePosition.RightFront, _checkBoxRightFrontFender, fenderSideMargin, frontFenderFrontMargin, isLandscape);
            LayoutControl(RelativePosition.RightRear, _checkBoxRightRearFender, fenderSideMargin, rearFenderFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftFront, _checkBoxLeftFrontFender, fenderSideMargin, frontFenderFrontMargin, isLandscape);
            LayoutControl(RelativePosition.LeftRear, _checkBoxLeftRearFender, fenderSideMargin, rearFenderFrontMargin, isLandscape);
        }

        /// <summary>
        /// Converts a quadrant and two offsets into proportional coordinates around the centre
        /// (0.5, 0.5). In portrait the front is toward the top and the right side is to the right.
        /// In landscape the vehicle is turned, so the front points left and the right side points
        /// up.
        /// </summary>
        void LayoutControl(RelativePosition position, Image control, double sideOffset, double forwardOffset, bool isLandscape)
        {
            double xScaled = 0, yScaled = 0;
            // Both factors are equal, so swapping their names changes no position.
            double xbase = 0.95, ybase = 0.95; // scaling factor

            switch (position)
            {
                case RelativePosition.Center:
                    xScaled = 0.5;
                    yScaled = 0.5;
                    break;
                case RelativePosition.RightFront:
                    // Example for the right front wheel: portrait gives x = 0.5 + 0.95 × 0.485 =
                    // 0.96075 and y = 0.5 − 0.95 × 0.25 = 0.2625. Landscape gives x = 0.2625 and y
                    // = 0.03925.
                    xScaled = isLandscape ? 0.5 - (ybase * forwardOffset) : 0.5 + (xbase * sideOffset);
                    yScaled = isLandscape ? 0.5 - (ybase * sideOffset) : 0.5 - (xbase * forwardOffset);
                    break;
                case RelativePosition.RightRear:
                    xScaled = isLandscape ? 0.5 + (ybase * forwardOffset) : 0.5 + (xbase * sideOffset);
                    yScaled = isLandscape ? 0.5 - (ybase * sideOffset) : 0.5 + (xbase * forwardOffset);
                    break;
                case RelativePosition.LeftFront:
                    xScaled = isLandscape ? 0.5 - (ybase * forwardOffset) : 0.5 - (xbase * sideOffset);
                    yScaled = isLandscape ? 0.5 + (ybase * sideOffset) : 0.5 - (xbase * forwardOffset);
                    break;
                case RelativePosition.LeftRear:
                    xScaled = isLandscape ? 0.5 + (ybase * forwardOffset) : 0.5 - (xbase * sideOffset);
                    yScaled = isLandscape ? 0.5 + (ybase * sideOffset) : 0.5 + (xbase * forwardOffset);
                    break;
            }

            // Coordinates are proportional because CreateControl added the marker with
            // PositionProportional, and AutoSize keeps the requested 30 by 30 size. A value of 0
            // aligns the marker's left or top edge with the layout's edge, and 1 aligns its right
            // or bottom edge.
            AbsoluteLayout.SetLayoutBounds(control, new Rectangle(xScaled, yScaled, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        }
    }
}
