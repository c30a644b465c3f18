// Plain stand-in for the phone's ad service (WPXnaAdvertising): no ad is fetched or drawn; it writes
// to the console when an ad would be shown in its area and when it is hidden.
using System;
using Microsoft.Xna.Framework;

namespace WPXnaAdvertising
{
    public class WindowsPhoneXnaAd
    {
        private readonly string applicationId;
        private readonly string adUnitId;
        private readonly Rectangle area;
        private bool isShown;

        public WindowsPhoneXnaAd(Game game, string applicationId, string adUnitId, Rectangle area)
        {
            this.applicationId = applicationId;
            this.adUnitId = adUnitId;
            this.area = area;
        }

        public void AdsInitialize()
        {
            Console.WriteLine("Ad: ready for " + applicationId + " / " + adUnitId);
        }

        public void CreateAd(GameTime gameTime, int refreshMilliseconds)
        {
            if (!isShown)
            {
                isShown = true;
                Console.WriteLine("Ad: shown at " + area);
            }
        }

        public void DisVisible()
        {
            if (isShown)
            {
                isShown = false;
                Console.WriteLine("Ad: hidden");
            }
        }
    }
}
