/*
 * Scenes are swapped additively behind a curtain animation. LoadScene closes the curtain if it is
 * open, then either loads "empty_scene" at once or runs a coroutine that calls MusicOff, waits one
 * second, loads the scene and calls MusicOn with its name. When any scene but the preloader loads,
 * the old active scene is unloaded if its build index is above zero, and the new scene becomes
 * active. Initialize must run before LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

using System;

namespace DollWar_Second
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Animator))]
    public class SceneController : MonoBehaviour
    {
        Scene activeScene;
        Animator anim;

        AudioSource curtanceSound;
        WaitForSeconds wait;

        public event Action<string> MusicOn;
        public event Action MusicOff;

        public void Initialize()
        {
            // One cached WaitForSeconds is reused for every transition.
            wait = new WaitForSeconds(1.0f);

            SceneManager.sceneLoaded += OnSceneLoaded;

            anim = GetComponent<Animator>();
            curtanceSound = GetComponent<AudioSource>();
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "preloader_scene")
            {
                activeScene = SceneManager.GetActiveScene();

                // A scene at build index 0 is never unloaded here.
                if (activeScene.buildIndex > 0)
                    SceneManager.UnloadSceneAsync(activeScene);

                SceneManager.SetActiveScene(SceneManager.GetSceneByName(scene.name));

                // The curtain stays closed after "empty_scene" loads.
                if (scene.name != "empty_scene")
                {
                    anim.SetBool("open", true);
                    curtanceSound.Play();
                }
            }
        }

        public void LoadScene(string sceneName)
        {
            if (anim.GetBool("open"))
            {
                anim.SetBool("open", false);
                curtanceSound.Play();
            }

            // "empty_scene" loads without the delay or the music events.
            if (sceneName != "empty_scene")
                StartCoroutine(OpenCloseScene(sceneName));
            else
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        IEnumerator OpenCloseScene(string sceneName)
        {
            MusicOff();

            // The closing curtain gets one second before the new scene loads.
            yield return wait;

            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);

            MusicOn(sceneName);
        }
    }
}
