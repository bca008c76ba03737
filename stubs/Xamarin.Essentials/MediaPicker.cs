// Stand-in for Xamarin.Essentials (not served here): picking a photo gives the file named by GUILLOTINE_PHOTO.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    /// <summary>
    /// PickPhotoAsync takes no options here, unlike Xamarin.Essentials.
    /// </summary>
    public static class MediaPicker
    {
        // The user picks the photo in GUILLOTINE_PHOTO; with none set, or no such file, the pick is cancelled (null).
        public static Task<FileResult> PickPhotoAsync()
        {
            var path = System.Environment.GetEnvironmentVariable("GUILLOTINE_PHOTO");
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return Task.FromResult<FileResult>(null);
            }
            return Task.FromResult(new FileResult(Path.GetFullPath(path)));
        }
    }
}
