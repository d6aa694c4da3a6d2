// Stand-in for the Google Mobile Ads custom native ad: no advert is ever loaded, so it carries nothing.
namespace GoogleMobileAds.Api
{
	public class CustomNativeTemplateAd
	{
	}
}
