/*
 * Displays one basket slot's flower bloom and plays a leaf particle burst on request. The particle
 * emitter is created as a child in Awake, so Emit works only after Awake has run.
 */
using UnityEngine;


public class ExpandedPlotBasketSlot : MonoBehaviour {
	GameObject leafParticleObject;
	ParticleSystem leafParticleEmitter;
	
	GameObject flowerObject;
	
	Flower flower;
	
	void Awake () {
		leafParticleObject = (GameObject)Instantiate(Resources.Load("Particles/ExpandedPlotInterface/Basket_PlaceFlower", typeof(GameObject)));
		leafParticleObject.transform.parent = gameObject.transform;
		leafParticleObject.transform.localPosition = new Vector3(0, 0, -20);
		
		leafParticleEmitter = leafParticleObject.GetComponent<ParticleSystem>();
	}
	
	public void SetFlower (Flower _flower) {
		// A null flower, or the flower already shown, is ignored, so repeated calls with the same
		// flower keep the existing bloom.
		if (_flower == null || flower == _flower) {
			return;
		}
		
		flower = _flower;
		
		if (flowerObject != null) {
			Destroy(flowerObject);
		}
	
		Vector3 scale = new Vector3(0.4f, 0.4f, 0.4f);
		
		if (flower.group.category == FlowerGroup.Category.Small) {
			// Small flowers end up at scale 0.32 instead of 0.4.
			scale *= 0.8f;
		}
		
		flowerObject = flower.CreateBloom();
		flowerObject.transform.parent = gameObject.transform;
		flowerObject.transform.localPosition = Vector3.zero;
		flowerObject.transform.localScale = scale;
	}
	
	public void Emit () {
		leafParticleEmitter.Play();
	}
}
