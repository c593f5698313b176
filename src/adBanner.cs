using UnityEngine;
using GoogleMobileAds.Api;

public class adBanner : MonoBehaviour
{
	private BannerView bannerView;
	
	private string admobID="ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	//AdMob Ads
	void Start (){

		loadNewAd();

	}

	private void loadNewAd(){

		// Each call creates a new native banner at the bottom of the screen.
		bannerView = new BannerView(admobID, AdSize.Banner, AdPosition.Bottom);
		
		AdRequest request  = new AdRequest.Builder().Build();
		
		bannerView.LoadAd(request);

		// Hidden right after requesting, so nothing shows until callShow.
		bannerView.Hide();
	}

	public void creatNew(){

		// The old view is destroyed before being replaced by a new one.
		bannerView.Destroy();
		loadNewAd();
	}

	public void onHide(){

		bannerView.Hide();

	}
	
	public void callShow(){
		
		bannerView.Show();
		
	}

	// The native view outlives the scene, so it is destroyed with this object.
	void OnDestroy(){

		bannerView.Destroy();

	}
}
