/*
 * Shows a flower changing from bud to bloom. SetFlower builds both models, shows only the bud, and
 * sizes the name plate. Show activates the popup and calls Animate on holyGrail after 0.6 seconds.
 * The flash callback swaps the bud for the bloom, plays fireworks and reveals the next button 4.5
 * seconds later; that button loads the Garden scene.
 */
using UnityEngine;

public class BloomPopup : MonoBehaviour, EscapeKeyHandler
{
	public delegate void OnShow ();
	public BloomPopup.OnShow onShow;
	
	public Transform flowerParent;
	public tk2dTextMesh nameLabel;
	public tk2dSlicedSprite nameSprite;
	public HolyGrail holyGrail;
	public GameObject nextButton;
	
	public Transform fireworksParticleParent;
	
	private GameObject fireworksParticleObject;
	private ParticleSystem fireworksParticleEmitter;
	
	private GameObject bud;
	private GameObject bloom;
	
	
	private void Awake ()
	{
		fireworksParticleObject = (GameObject)Instantiate(Resources.Load("Particles/Planter/FlowerBloom_Fireworks", typeof(GameObject)));
		fireworksParticleObject.transform.parent = fireworksParticleParent;
		fireworksParticleObject.transform.localPosition = Vector3.zero;
		fireworksParticleEmitter = fireworksParticleObject.GetComponent<ParticleSystem>();
		
		nextButton.SetActive(false);
		
		holyGrail.onFlash += OnFlash;
	}
	
	private void OnDestroy ()
	{
		// Unregisters the escape handler that Show registered.
		EscapeKeyListener.Remove(this);
	}
	
	#region API
	public void Show ()
	{
		gameObject.SetActive(true);
		holyGrail.Invoke("Animate", 0.6f);
		
		if (onShow != null)
			onShow();
		
		EscapeKeyListener.Add(this);
	}
	
	public bool IsEnabled ()
	{
		return gameObject.activeSelf;
	}
	
	public void SetFlower (Flower flower)
	{
		// SetFlower must run before the flash, because OnFlash toggles these objects.
		bud = flower.CreateBudWithStemLarge();
		bud.transform.parent = flowerParent;
		bud.transform.localPosition = Vector3.zero;
		bud.transform.localScale = Vector3.one;
		
		
		bloom = flower.CreateBloomWithStemLarge();
		bloom.transform.parent = flowerParent;
		bloom.transform.localPosition = Vector3.zero;
		bloom.transform.localScale = Vector3.one;
		bloom.SetActive(false);
		
		
		string text = flower.name;
		// The plate widens to the text width plus 26 only when that is more than 252, so short
		// names keep the default width.
		float w = nameLabel.GetEstimatedMeshBoundsForString(text).size.x + 26f;
		if (w > 252f)
			nameSprite.dimensions = new Vector2(w, nameSprite.dimensions.y);
		
		nameLabel.text = text;
		nameLabel.Commit();
		
		// The stored planter count goes up on every call.
		ValPlayerPrefs.SetInt("PLANTER_COUNT", ValPlayerPrefs.GetInt("PLANTER_COUNT") + 1);
	}
	
	private void ShowNextButton ()
	{
		nextButton.SetActive(true);
	}
	
	public void OnFlash ()
	{
		bud.SetActive(false);
		bloom.SetActive(true);
		
		Invoke("ShowNextButton", 4.5f);
		
		fireworksParticleEmitter.Play();
	}
	
	public void NextClicked ()
	{
		FadeOverlay.FadeToScene("Garden");
	}
	
	public bool EscapeKeyPressed ()
	{
		// Escape is always reported as handled, but it only leaves the popup once the next button
		// is visible.
		if (nextButton.activeSelf) {
			NextClicked();
			return true;
		}
		return true;
	}
	#endregion
}
