// Stand-in for Rg.Plugins.Popup (not served here): the popup page, shown by the phone above the app's pages.
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Phone;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty BackgroundInputTransparentProperty =
            BindableProperty.Create(nameof(BackgroundInputTransparent), typeof(bool), typeof(PopupPage), false);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty IsAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null);

        public static readonly BindableProperty BackgroundClickedCommandProperty =
            BindableProperty.Create("BackgroundClickedCommand", typeof(ICommand), typeof(PopupPage), null);

        // The phone's back button and taps outside a popup go through the popup navigation.
        static PopupPage()
        {
            PopupHost.PopRequested = page => page is PopupPage popup ? PopupNavigation.Instance.RemovePageAsync(popup) : PopupHost.RemoveAsync(page);
            PopupHost.BackgroundClicked = page =>
            {
                (page as PopupPage)?.SendBackgroundClick();
                return Task.CompletedTask;
            };
            PopupHost.PassesInputThrough = page => (page as PopupPage)?.BackgroundInputTransparent == true;
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        // Taps on the background go through to the page underneath.
        public bool BackgroundInputTransparent
        {
            get => (bool)GetValue(BackgroundInputTransparentProperty);
            set => SetValue(BackgroundInputTransparentProperty, value);
        }

        /// <summary>
        /// In this stub, HasSystemPadding and HasKeyboardOffset only hold their values. In
        /// Rg.Plugins.Popup they pad the popup clear of the system bars and of the on-screen
        /// keyboard.
        /// </summary>
        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public bool HasKeyboardOffset
        {
            get => (bool)GetValue(HasKeyboardOffsetProperty);
            set => SetValue(HasKeyboardOffsetProperty, value);
        }

        public bool IsAnimationEnabled
        {
            get => (bool)GetValue(IsAnimationEnabledProperty);
            set => SetValue(IsAnimationEnabledProperty, value);
        }

        /// <summary>
        /// In this stub, Animation only holds its value. Rg.Plugins.Popup plays it on push and pop
        /// when animation is enabled.
        /// </summary>
        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        // A tap outside the popup's content (the phone's "outside"): the background command runs, and the popup closes
        // when OnBackgroundClicked says so.
        public async void SendBackgroundClick()
        {
            var command = (ICommand)GetValue(BackgroundClickedCommandProperty);
            if (command?.CanExecute(null) == true)
                command.Execute(null);
            if (OnBackgroundClicked() && PopupNavigation.Instance.PopupStack.Contains(this))
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        protected virtual void OnAppearingAnimationBegin()
        {
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        internal void SendAppearingAnimationBegin() => OnAppearingAnimationBegin();

        internal void SendAppearingAnimationEnd() => OnAppearingAnimationEnd();

        internal void SendDisappearingAnimationBegin() => OnDisappearingAnimationBegin();

        internal void SendDisappearingAnimationEnd() => OnDisappearingAnimationEnd();
    }
}
