// Stand-in for the Unity engine's scene manager, and for the ad service: an ad is never shown and
// always answers Failed, unless a test's own call sets the next answer.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene's objects are replaced at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.scenes.ContainsKey(sceneBuildIndex)) Engine.sceneToLoad = sceneBuildIndex;
            else Debug.Log("Scene with build index " + sceneBuildIndex + " is not in the build list");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Only the tests can set this; it is used once.</summary>
        internal static ShowResult nextAnswer = ShowResult.Failed;

        public static void Show(ShowOptions options)
        {
            var answer = nextAnswer;
            nextAnswer = ShowResult.Failed;
            options?.resultCallback?.Invoke(answer);
        }
    }
}
