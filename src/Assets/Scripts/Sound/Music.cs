/*
 * Plays scene music with fades. After Initialize subscribes to the scene changer's events, MusicOn
 * picks a clip for the scene and fades up to maxValueMusic, while MusicOff fades down to zero.
 */
using System.Collections;
using UnityEngine;

namespace DollWar_Second
{
    [RequireComponent(typeof(AudioSource))]
    public class Music : MonoBehaviour
    {
        AudioSource music;

        [Range(0.0f, 1.0f)] public float maxValueMusic = 1.0f;
        float finalVolume;
        float musicGrowSpeed = 1.0f;
        int indexMusic;

        public AudioClip[] musicBox;

        public void Initialize()
        {
            music = GetComponent<AudioSource>();

            GameController.sceneChanger.MusicOn += OnMusicOn;
            GameController.sceneChanger.MusicOff += OnMusicOff;
        }

        void OnMusicOn(string sceneName)
        {
            finalVolume = maxValueMusic;

            ChangeMusic(sceneName);
            StartCoroutine(FadeMusic());
        }

        void OnMusicOff()
        {
            finalVolume = 0.0f;
            StartCoroutine(FadeMusic());
        }

        void ChangeMusic(string sceneName)
        {
            if (sceneName == "menu_scene")
            {
                // Menu visits cycle through clips 0 to 3, wrapping to 0 after 3. The editor scene
                // uses clip 4 and any other scene uses 5, so musicBox needs at least six clips.
                music.clip = musicBox[indexMusic];
                indexMusic++;

                if (indexMusic > 3)
                    indexMusic = 0;
            }
            else
            {
                if (sceneName == "editor_scene")
                    music.clip = musicBox[4];
                else
                    music.clip = musicBox[5];
            }
        }

        IEnumerator FadeMusic()
        {
            if (!music.isPlaying && music.clip)
                music.Play();

            // The volume moves by musicGrowSpeed per second, so a full fade from 0 to 1 takes
            // about one second.
            while (!Mathf.Approximately(music.volume, finalVolume))
            {
                music.volume = Mathf.MoveTowards(music.volume, finalVolume, musicGrowSpeed * Time.deltaTime);
                yield return 0;
            }
        }
    }
}
