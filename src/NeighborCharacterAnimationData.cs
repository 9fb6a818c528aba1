/*
 * Per-character clip names that NeighborCharacter plays, with body and head clips kept separately.
 * The two Clamp fields are the animation times at which the sad-hold body and head clips are
 * frozen by NeighborCharacter.LateUpdate.
 */
using UnityEngine;

public class NeighborCharacterAnimationData : MonoBehaviour
{
	public string bodyIdle;
	public string bodySmile;
	public string bodyBigSmile;
	public string bodySad;
	public string bodySadHold;
	public float bodySadHoldClamp;
	public string bodyDisappointed;
	public string bodySurprise;
	public string bodyThinking;
	public string bodyBlink;
	public string bodyDoubleBlink;
	public string bodyLookDown;
	public string bodyBigSmileBlink;
	public string bodyBigSmileHold;
	public string bodySmileSize1;
	public string bodySmileSize2;
	public string headIdle;
	public string headSmile;
	public string headBigSmile;
	public string headSad;
	public string headSadHold;
	public float headSadHoldClamp;
	public string headDisappointed;
	public string headSurprise;
	public string headThinking;
	public string headBlink;
	public string headDoubleBlink;
	public string headLookDown;
	public string headBigSmileBlink;
	public string headBigSmileHold;
	public string headSmileSize1;
	public string headSmileSize2;
}
