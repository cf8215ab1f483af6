/*
 * Holds four UI and countdown audio clips, loaded from Resources/sound into static fields when the
 * class is first initialized.
 */
using UnityEngine;

public class GameSoundPlayer : MonoBehaviour {

    static AudioClip buttonSound = Resources.Load<AudioClip>("sound/ButtonSound");

    static AudioClip windowSound = Resources.Load<AudioClip>("sound/WindowSound");

    static AudioClip readyLoopSound = Resources.Load<AudioClip>("sound/ReadyLoop");

    static AudioClip timeBeating = Resources.Load<AudioClip>("sound/timeBeating");

}
