/*
 * On Awake, starts a coroutine that asynchronously loads the "Runner" scene, yielding once per
 * frame until loading completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private bool loadScene = false;

    void Awake()
    {
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        // The default single load mode replaces the open scenes, including this loader's.
        AsyncOperation async = SceneManager.LoadSceneAsync("Runner");
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
