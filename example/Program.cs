using System;
using Guillotine.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Phone;

namespace Guillotine.Example
{
    // The host: what the phone's OS does for the app, and no more.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The setting that points the app at the backend stand-in on this machine.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GUILLOTINE_API_URL")))
                Environment.SetEnvironmentVariable("GUILLOTINE_API_URL", "http://127.0.0.1:5080/api/");
            RegisterPlatformServices();
            var phone = Phone.Start(() => new App());
            phone.RunConsole(Console.In, Console.Out);
            phone.Stop();
        }

        // The platform implementations that the app asks DependencyService for.
        public static void RegisterPlatformServices()
        {
            DependencyService.Register<IMessage, PhoneToast>();
            DependencyService.Register<IKeyboardHelper, PhoneKeyboard>();
        }
    }

    // Toasts show on the phone's screen.
    public class PhoneToast : IMessage
    {
        public void LongAlert(string message) => Phone.Notice(message);
        public void ShortAlert(string message) => Phone.Notice(message);
        public void LongAlertTop(string message) => Phone.Notice(message);
        public void ShortAlertTop(string message) => Phone.Notice(message);
    }

    // The phone has no soft keyboard to hide.
    public class PhoneKeyboard : IKeyboardHelper
    {
        public void HideKeyboard()
        {
        }
    }
}
