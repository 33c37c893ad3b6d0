/*
 * A popup dialog whose bindable properties each have a changed callback that writes the new value
 * straight onto a named child view: the title and instruction labels, or the yes, no and ok
 * buttons. Two flags choose between yes/no buttons and a single ok button, and two commands are
 * wired to those buttons. The second constructor uses an ActionPrompt as binding context and, if
 * it carries a content view, places that view into the layout grid.
 */
using System.Windows.Input;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyretiaPopup
    {
        public static readonly BindableProperty TitleProperty = CreateBindableProperty<string>(nameof(Title), TitlePropertyChanged);
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        /// <summary>
        /// The static callback only casts the bindable to the popup and forwards to the virtual
        /// instance method, so subclasses can override the reaction to a change.
        /// </summary>
        static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).TitlePropertyChanged(oldValue, newValue);
        /// <summary>
        /// A null title is passed through as null text.
        /// </summary>
        protected virtual void TitlePropertyChanged(object oldValue, object newValue) => _title.Text = (string)newValue;

        public static readonly BindableProperty InstructionProperty = CreateBindableProperty<string>(nameof(Instruction), InstructionPropertyChanged);
        public string Instruction
        {
            get => (string)GetValue(InstructionProperty);
            set => SetValue(InstructionProperty, value);
        }
        static void InstructionPropertyChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).InstructionPropertyChanged(oldValue, newValue);
        protected virtual void InstructionPropertyChanged(object oldValue, object newValue) => _instructions.Text = (string)newValue;

        public static readonly BindableProperty IsYesNoPopupProperty = CreateBindableProperty<bool>(nameof(IsYesNoPopup), IsYesNoPopupChanged);
        public bool IsYesNoPopup
        {
            get => (bool)GetValue(IsYesNoPopupProperty);
            set => SetValue(IsYesNoPopupProperty, value);
        }
        static void IsYesNoPopupChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).IsYesNoPopupChanged(oldValue, newValue);
        /// <summary>
        /// Writes all three buttons, as IsInfoPopupChanged does, so whichever flag changed last
        /// decides what is shown: setting IsYesNoPopup true shows yes and no and hides ok, and
        /// setting IsInfoPopup true afterwards hides yes and no and shows ok again.
        /// </summary>
        protected virtual void IsYesNoPopupChanged(object oldValue, object newValue)
        {
            _yesButton.IsVisible = (bool)newValue;
            _noButton.IsVisible = (bool)newValue;
            _okButton.IsVisible = !(bool)newValue;
        }

        public static readonly BindableProperty IsInfoPopupProperty = CreateBindableProperty<bool>(nameof(IsInfoPopup), IsInfoPopupChanged);
        public bool IsInfoPopup
        {
            get => (bool)GetValue(IsInfoPopupProperty);
            set => SetValue(IsInfoPopupProperty, value);
        }
        static void IsInfoPopupChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).IsInfoPopupChanged(oldValue, newValue);
        protected virtual void IsInfoPopupChanged(object oldValue, object newValue)
        {
            _yesButton.IsVisible = !(bool)newValue;
            _noButton.IsVisible = !(bool)newValue;
            _okButton.IsVisible = (bool)newValue;
        }

        public static readonly BindableProperty ConfirmActionProperty = CreateBindableProperty<ICommand>(nameof(ConfirmAction), ConfirmActionCommandChanged);

        public ICommand ConfirmAction
        {
            get => (ICommand)GetValue(ConfirmActionProperty);
            set => SetValue(ConfirmActionProperty, value);
        }

        static void ConfirmActionCommandChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).ConfirmActionCommandChanged(oldValue, newValue);
        /// <summary>
        /// The same command goes to both yes and ok, so confirming works in either button mode.
        /// </summary>
        protected virtual void ConfirmActionCommandChanged(object oldValue, object newValue)
        {
            _yesButton.Command = (ICommand)newValue;
            _okButton.Command = (ICommand)newValue;
        }

        public static readonly BindableProperty CancelActionProperty = CreateBindableProperty<ICommand>(nameof(CancelAction), CancelActionCommandChanged);

        public ICommand CancelAction
        {
            get => (ICommand)GetValue(CancelActionProperty);
            set => SetValue(CancelActionProperty, value);
        }

        static void CancelActionCommandChanged(BindableObject bindable, object oldValue, object newValue) => ((SyretiaPopup)bindable).CancelActionCommandChanged(oldValue, newValue);
        /// <summary>
        /// Only the no button runs the cancel command; in info mode, where no is hidden, there is
        /// no visible way to cancel.
        /// </summary>
        protected virtual void CancelActionCommandChanged(object oldValue, object newValue) => _noButton.Command = (ICommand)newValue;

        public SyretiaPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the XAML-built children, including the
        /// grid, exist before the content view is added.
        /// </summary>
        public SyretiaPopup(ActionPrompt promptedAction)
            : this()
        {
            BindingContext = promptedAction;
            if (promptedAction.ContentView != null)
            {
                // The view is placed at row 2, column 1, spanning one row and three columns. It
                // joins the grid's children and inherits the prompt as binding context unless it
                // has its own.
                Grid.SetRow(promptedAction.ContentView, 2);
                Grid.SetRowSpan(promptedAction.ContentView, 1);
                Grid.SetColumn(promptedAction.ContentView, 1);
                Grid.SetColumnSpan(promptedAction.ContentView, 3);
                grid.Children.Add(promptedAction.ContentView);
            }
        }

        /// <summary>
        /// Registers a property of type T owned by SyretiaPopup with a null default value and the
        /// given changed callback; every property above is created through this helper.
        /// </summary>
        static BindableProperty CreateBindableProperty<T>(string propertyName, BindableProperty.BindingPropertyChangedDelegate propertyChanged) => BindableProperty.Create(propertyName, typeof(T), typeof(SyretiaPopup), null, propertyChanged: propertyChanged);
    }
}
