// Stand-in for the Cytaren ad SDK: shows no ad.
public class CytarenSdk {
	public static readonly CytarenSdk Instance = new CytarenSdk();
	public void ShowInterstitial() { }
}
