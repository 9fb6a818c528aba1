/*
 * Voice-line lists for one character. Each array holds file names under resourcesPath, and
 * NeighborCharacter picks one at random per request; an empty array plays nothing.
 */
using UnityEngine;

public class NeighborCharacterAudioData : MonoBehaviour
{
	public string 		resourcesPath;
	public string[] 	flowerDeliveredAudio;
	public string[] 	victoryAudio;
	public string[] 	failureAudio;
	public string[] 	firstEncounterAudio;
	public string[] 	replayAudio;
	public string[] 	firstGloomCloudAudio;
	public string[] 	firstFlowerDeliveredAudio;
	public string[] 	secondFlowerDeliveredAudio;
	public string[] 	firstCloudAdvancedAudio;
	public string[] 	cloudAdvancedAudio;
	public bool 		staggerFlowerDeliveredAudioPlayback;
}
