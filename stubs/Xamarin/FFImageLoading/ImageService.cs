// Stand-in for FFImageLoading.ImageService (package Xamarin.FFImageLoading): the app only imports the
// FFImageLoading namespace; the service downloads nothing here.
namespace FFImageLoading
{
    public class ImageService
    {
        ImageService() { }

        public static ImageService Instance { get; } = new ImageService();
    }
}
