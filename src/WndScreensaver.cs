/*
 * Controls a loading overlay. TurnOn and TurnOff show or hide the shared window instance unless
 * Lock has been called; while locked, both calls do nothing until UnLock.
 */
namespace BeldeVia
{
    public sealed class WndScreensaver : Window<WndScreensaver>
    {
        private UISprite mLoading;
        /// <summary>
        /// While true, TurnOn and TurnOff return early and keep the overlay's current visibility.
        /// </summary>
        private bool mLock;

        public override string PrefabName
        {
            get { return "WndScreensaver"; }
        }

        protected override bool OnOpen()
        {
            mLoading = Sprite("Sprite_Loading");
            return true;
        }
        public bool IsLock
        {
            get{return mLock;}
        }

        public void Lock()
        {
            mLock = true;
        }
        public void UnLock()
        {
            mLock = false;
        }

        public void TurnOn()
        {
            if (IsLock)
            {
                return;
            }
            Window<WndScreensaver>.Instance.Show();
        }
        public void TurnOff()
        {
            if (IsLock)
            {
                return;
            }
            Window<WndScreensaver>.Instance.Hide();
        }
    }
}
