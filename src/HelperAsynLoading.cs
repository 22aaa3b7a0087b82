/*
 * Tracks a scene load by counting Update calls rather than loading anything itself. LoadSceneAsyn
 * records the scene and callback and resets the counter. Each Update advances the counter and
 * shows the fraction done on the loading window when it is open. On the third call it clears the
 * pending load and fires the callback once.
 */
namespace BeldeVia
{
    public class HelperAsynLoading : Singleton<HelperAsynLoading>
    {
        public delegate void DelegateOnLoadFinished();

        private const int kLoadFrames = 3;
        private string mLoadingScene;
        private DelegateOnLoadFinished mCallback;
        private int mFrames;

        public void LoadSceneAsyn(string scene, DelegateOnLoadFinished callback, float step = 0.01f)
        {
            mLoadingScene = scene;
            mCallback = callback;
            mFrames = 0;
        }

        public void Update(float fTick)
        {
            if (mLoadingScene == null)
            {
                return;
            }
            mFrames++;
            if (Window<WndLoading>.Exist)
            {
                // Progress reads 1/3, 2/3 and then 1 over the three calls.
                Window<WndLoading>.Instance.Progress = (float)mFrames / kLoadFrames;
            }
            if (mFrames < kLoadFrames)
            {
                return;
            }
            // Scene and callback are cleared before the callback runs, so a callback that starts
            // another load keeps its new values.
            mLoadingScene = null;
            DelegateOnLoadFinished callback = mCallback;
            mCallback = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
