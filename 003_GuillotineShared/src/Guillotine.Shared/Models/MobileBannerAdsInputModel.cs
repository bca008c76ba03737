namespace Guillotine.Shared.Models
{
    public class MobileBannerAdsInputModel
    {
        public int CarouselID { get; set; }

        public MobileBannerAdsInputModel(int carouselID)
        {
            CarouselID = carouselID;
        }
    }
}
