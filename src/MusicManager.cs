using System;
using UnityEngine;

/// <summary>
/// Used to play all music in the game.
/// The static members give a global (singleton) way to access all music.
/// 
/// If we want to play music on other scripts, do something like this: 
/// - MusicManager.SetMusic(MusicClipName.MainMenu);
/// </summary>
public class MusicManager : MonoBehaviour {
    static AudioSource source;

    static bool isGoingFromOpeningToLoop = false; // to fix the mix up between the Opening and Loop audios
    static string musicToLoop;

    void Awake() {
        source = GetComponent<AudioSource>();
    }

    void Update() {
        // Once an opening clip finishes without looping, this switches to the matching loop clip
        // by name, so every "...Opening" member needs a "...Loop" member in MusicClipName or
        // Enum.Parse throws.
        if (isGoingFromOpeningToLoop && !source.isPlaying) SetMusic((MusicClipName)Enum.Parse(typeof(MusicClipName), musicToLoop));
    }

    public static void SetMusic (MusicClipName newMusic) {
        source.clip = Resources.Load<AudioClip>("Audio/Music/" + newMusic.ToString());

        // Clips are chosen by enum name, so the asset path and the Opening/Loop suffix rule both
        // depend on member spelling.
        if (newMusic.ToString().EndsWith("Opening")) {
            musicToLoop = newMusic.ToString().Replace("Opening", "Loop");
            isGoingFromOpeningToLoop = true;
            // The opening must not loop, otherwise isPlaying never turns false and Update never
            // starts the loop clip.
            source.loop = false;
        } else {
            isGoingFromOpeningToLoop = false;
            source.loop = true;
        }

        source.Play();
    }
}
