using UnityEngine;
using TabTale.Plugins.PSDK;

/// <summary>
/// The free-coins popup: asks the ad service for a rewarded video. When there is none it says so
/// and closes itself after two seconds.
/// </summary>
public class LoadVideoPopup : MonoBehaviour, EscapeKeyHandler
{
	public tk2dTextMesh message;
	public TweenScale tweenScale;
	private bool willBeDestroyed;
	
	public static void Show()
	{
		GameObject popup = NGUITools.AddChild(Camera.main.gameObject, (GameObject)Resources.Load("Prefabs/LoadVideoPopup"));
		popup.transform.localPosition += new Vector3(0f, 0f, 50f);
	}
	
	private void Awake()
	{
		EscapeKeyListener.Add(this);
	}
	
	private void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}
	
	private void Start()
	{
		// A video that can be shown plays over the game, so the popup goes at once.
		IPsdkRewardedAds rewardedAds = PsdkSingleton<PSDKMgr>.Instance.GetRewardedAdsService();
		if(rewardedAds != null && rewardedAds.ShowAd())
		{
			Hide();
			return;
		}
		
		message.text = "No video available right now. Please try again later.";
		message.Commit();
		Invoke("Hide", 2f);
	}
	
	private void Hide()
	{
		if(willBeDestroyed)
		{
			return;
		}
		
		willBeDestroyed = true;
		tweenScale.duration = 0.2f;
		tweenScale.PlayReverse();
		Destroy(gameObject, 0.2f);
	}
	
	public void CloseClicked()
	{
		Hide();
	}
	
	public bool EscapeKeyPressed()
	{
		Hide();
		return true;
	}
}
