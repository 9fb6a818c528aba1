/*
 * Runs the opening animation of a box that holds a flower bloom. Awake creates a fireworks
 * particle under its parent. SetFlower places a bloom at zero scale. Animate then grows that
 * bloom, throws the lid with a physics impulse, plays the fireworks and starts alternating two ray
 * objects. SetFlower must run before Animate, because Animate tweens the bloom that SetFlower
 * created.
 */
using UnityEngine;
using Extras;

public class MysteryBox : MonoBehaviour
{
    public Transform flowerParent;
    public GameObject lid;
    public GameObject ray1;
    public GameObject ray2;

    public Transform fireworksParticleParent;
    GameObject fireworksParticleObject;
    ParticleSystem fireworksParticleEmitter;

    GameObject flowerObject;

    void Awake()
    {
        fireworksParticleObject = (GameObject)Instantiate( Resources.Load("Particles/MysteryFlowerPopup/MysteryBox_Open_Fireworks", typeof(GameObject)) );
        fireworksParticleObject.transform.parent = fireworksParticleParent;
        fireworksParticleObject.transform.localPosition = Vector3.zero;
        fireworksParticleEmitter = fireworksParticleObject.GetComponent<ParticleSystem>();
    }

    public void SetFlower(Flower flower)
    {
        flowerObject = flower.CreateBloom();
        flowerObject.transform.parent = flowerParent;
        flowerObject.transform.localPosition = new Vector3(0, 90, 0);
        flowerObject.transform.localScale = Vector3.zero;
    }

    public void Animate()
    {
        TweenScale group = TweenScale.Begin(flowerObject, 0.3f, new Vector3(0.7f, 0.7f, 0.7f));
        group.method = UITweener.Method.Linear;

        float gravity = 384f;
        // The int Random.Range excludes its max, so x comes from -60..-31 or 30..59 with equal
        // odds and the lid flies up and to one side; for example (40, 100) normalizes to about
        // (0.37, 0.93).
        Vector2 direction = new Vector2((float)(Random.Range(0, 2) == 0 ? Random.Range(-60, -30) : Random.Range(30, 60)), 100).normalized;
        float strength = 3f;

        Rigidbody2D rigidbody = lid.GetComponent<Rigidbody2D>();
        rigidbody.gravityScale = gravity;
        // The impulse is multiplied by the same gravity value, so the throw height stays in
        // proportion to the raised gravity scale.
        rigidbody.AddForce(direction * strength * gravity, ForceMode2D.Impulse);

        // Only the Rigidbody2D is removed after three seconds, which ends the lid's physics and
        // leaves the lid object in place.
        Destroy(rigidbody, 3f);

        fireworksParticleEmitter.Play();

        AnimateRays();
    }

    void AnimateRays()
    {
        if(ray1.activeSelf)
        {
            ray1.SetActive(false);
            ray2.SetActive(true);
        }
        else
        {
            ray1.SetActive(true);
            ray2.SetActive(false);
        }

        // Cancelling before rescheduling keeps exactly one pending call, so repeated Animate calls
        // do not stack toggles; the rays then swap every 0.3 s with no end.
        CancelInvoke("AnimateRays");
        Invoke("AnimateRays", 0.3f);
    }
}
