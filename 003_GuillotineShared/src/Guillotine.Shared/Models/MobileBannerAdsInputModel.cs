/*
 * Holds a carousel ID set by the constructor; SessionID stays null unless assigned afterward.
 */
namespace Guillotine.Shared.Models
{
    public class MobileBannerAdsInputModel
    {
        public int CarouselID { get; set; }

        public string SessionID { get; set; }

        public MobileBannerAdsInputModel(int carouselID)
        {
            CarouselID = carouselID;
        }
    }
}
