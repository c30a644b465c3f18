// Stand-ins for the phone's launchers (Microsoft.Phone.Tasks): there is no browser or store to hand
// over to here, so Show() writes what the phone would open.
using System;

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType
    {
        Applications
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: open " + Uri);
        }
    }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }

        public MarketplaceContentType ContentType { get; set; }

        public void Show()
        {
            Console.WriteLine("MarketplaceDetailTask: open the store page of " + ContentType + " " + ContentIdentifier);
        }
    }
}
