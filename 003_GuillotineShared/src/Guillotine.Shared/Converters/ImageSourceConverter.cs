using System;
using System.Globalization;
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Shared.Converters
{
    public class ImageSourceConverter : Xamarin.Forms.IValueConverter
    {
        static System.Net.WebClient Client = new System.Net.WebClient();
        
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
			if (value == null)
			{
				return null;
			}

            var byteArray = Client.DownloadData(value.ToString());
            return ImageSource.FromStream(() => new System.IO.MemoryStream(byteArray));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
