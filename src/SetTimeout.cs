/*
 * One-shot delayed calls. The delay runs on game time, or on real time when ignoreTimeScale is set; a call made
 * with keepOnSceneLoad still fires after a scene change. Calls run on hidden runner objects made on first use.
 */
using System.Collections;
using UnityEngine;

public class SetTimeout : MonoBehaviour
{
    static SetTimeout sceneRunner, keptRunner;

    public static void add(float delay, CallBack callBack, bool ignoreTimeScale = false, bool keepOnSceneLoad = false)
    {
        SetTimeout runner = keepOnSceneLoad ? keptRunner : sceneRunner;
        if (runner == null)
        {
            runner = new GameObject("[SetTimeout]").AddComponent<SetTimeout>();
            if (keepOnSceneLoad) DontDestroyOnLoad(runner.gameObject);
            if (keepOnSceneLoad) keptRunner = runner; else sceneRunner = runner;
        }
        runner.StartCoroutine(Wait(delay, callBack, ignoreTimeScale));
    }

    static IEnumerator Wait(float delay, CallBack callBack, bool ignoreTimeScale)
    {
        if (ignoreTimeScale) yield return new WaitForSecondsRealtime(delay);
        else yield return new WaitForSeconds(delay);
        callBack();
    }
}
