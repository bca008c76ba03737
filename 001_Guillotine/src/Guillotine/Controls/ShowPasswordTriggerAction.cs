using System.ComponentModel;
using Xamarin.Forms;

namespace Guillotine
{
    /// <summary>
    /// LoginPage.xaml puts it on the eye button next to the password.
    /// Each click toggles HidePassword (the password entry's IsPassword is bound to it) and swaps the button's icon.
    /// </summary>
    public class ShowPasswordTriggerAction : TriggerAction<ImageButton>, INotifyPropertyChanged
    {
        bool hidePassword = true;

        public string ShowIcon { get; set; }

        public string HideIcon { get; set; }

        public bool HidePassword
        {
            get { return hidePassword; }
            set
            {
                if (hidePassword != value)
                {
                    hidePassword = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HidePassword)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Invoke(ImageButton sender)
        {
            HidePassword = !HidePassword;
            sender.Source = HidePassword ? HideIcon : ShowIcon;
        }
    }
}
