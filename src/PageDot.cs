/*
 * Switches a page indicator dot between its active and inactive sprite.
 */
using UnityEngine;

public class PageDot : MonoBehaviour {
    public GameObject activeSprite;
    public GameObject inactiveSprite;

    public void UpdateState(bool _active)
    {
        activeSprite.SetActive(_active);
        inactiveSprite.SetActive(!_active);
    }
}
