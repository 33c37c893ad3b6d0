/*
 * Builds list cells in code for a grouped list of startable workflows. Each call creates new
 * controls, so every row gets its own instances. The cells bind by property name to whatever
 * object is the row's binding context: GroupName for headers, and DisplayName,
 * StartWorkflowCommand, IsWorkflowEnabled, IsInfoLabelVisible and InfoLabelText for items.
 * Platform checks change only the sizing and padding.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.DataTemplates
{
    public static class DefaultWorkflowListItemTemplates
    {
        public static ViewCell NewGroupDataTemplate() {

            var groupName = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            // A header context without GroupName leaves the label empty, because the binding fails
            // silently.
            groupName.SetBinding(Label.TextProperty, "GroupName");
            var layout = new StackLayout
            {
                Padding = new Thickness(15, 10, 5, 0),
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    groupName
                }
            };

            // Every platform except Android gets a fixed 50-unit header height, while Android
            // sizes the header from its content.
            if (Device.RuntimePlatform != Device.Android)
            {
                layout.HeightRequest = 50;
            }

            return new ViewCell
            {
                View = layout
            };
        }

        public static ViewCell NewStartableWorkflowDataTemplate()
        {
            var infoLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
            };

            // One-way bindings let the view model show or hide the label and set its text, but the
            // control never writes these values back.
            infoLabel.SetBinding(VisualElement.IsVisibleProperty, "IsInfoLabelVisible", BindingMode.OneWay);
            infoLabel.SetBinding(Label.TextProperty, "InfoLabelText", BindingMode.OneWay);

            var button = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            button.SetBinding(Button.TextProperty, "DisplayName");
            // Tapping the button runs the context's command, and IsWorkflowEnabled is bound
            // separately, so it decides the enabled state next to the command's own CanExecute.
            button.SetBinding(Button.CommandProperty, "StartWorkflowCommand");
            button.SetBinding(Button.IsEnabledProperty, "IsWorkflowEnabled", BindingMode.OneWay);
            

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(GetValueForPlatform()),
                Children =
                {
                    infoLabel,
                    button
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            
            return new ViewCell
            {
                View = layout
            };
        }

        /// <summary>
        /// Android returns 10, giving a uniform 10-unit padding on all four sides; iOS and every
        /// other platform return 0.
        /// </summary>
        private static int GetValueForPlatform()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return 0;
                case Device.Android:
                    return 10;
                default:
                    return 0;
            }
        }
    }
}
