// Stand-in for Xamarin.Essentials (not served here): clipboard, browser, share sheet and vibration; each shows as a notice on the phone's
// next screen, and the last text copied, address opened and text shared are kept for the phone and tests to read.
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Phone;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        // What the clipboard holds now.
        public static string LastText { get; private set; }

        public static Task SetTextAsync(string text)
        {
            LastText = text;
            Phone.Notice("copied: " + text);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        // The phone shows a web page as its address: the last address opened.
        public static string LastOpened { get; private set; }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out var address))
            {
                throw new UriFormatException("Not an absolute address: " + uri);
            }
            LastOpened = address.AbsoluteUri;
            Phone.Notice("browser: " + LastOpened);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public ShareTextRequest(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public static class Share
    {
        // The text last handed to the share sheet.
        public static string LastShared { get; private set; }

        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            LastShared = request.Text;
            Phone.Notice("share: " + request.Text);
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
            Phone.Notice("vibrate: " + duration.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ms");
        }
    }
}
