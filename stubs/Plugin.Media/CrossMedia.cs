// Stand-in for Xam.Plugin.Media: the camera and the gallery give the device's picture, the file that DORDANOR_PICTURE names.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using StandIn;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool AllowCropping { get; set; }
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public enum PhotoSize
    {
        Medium
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>The camera and the gallery are ready at once.</summary>
        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// The photo is stored where the options name it (numbered when the name is taken), under the device's data folder
        /// (DORDANOR_DATA, default ~/.dordanor), as the camera gave it (size, quality and metadata are kept).
        /// No picture: null, as when the user cancels.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var picture = DeviceSettings.Picture;
            if (picture == null)
                return Task.FromResult<MediaFile>(null);

            var folder = Path.Combine(DeviceSettings.Data, options.Directory ?? "");
            Directory.CreateDirectory(folder);

            var name = string.IsNullOrEmpty(options.Name) ? Path.GetFileName(picture) : options.Name;
            var path = Path.Combine(folder, name);
            // A photo already taken under that name is kept: the new one gets a number.
            for (int i = 1; File.Exists(path); i++)
                path = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(name)}_{i}{Path.GetExtension(name)}");
            File.Copy(picture, path);
            return Task.FromResult(new MediaFile(path));
        }

        /// <summary>
        /// The gallery holds the one picture; no picture: null, as when the user cancels.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var picture = DeviceSettings.Picture;
            return Task.FromResult(picture == null ? null : new MediaFile(picture));
        }
    }
}
