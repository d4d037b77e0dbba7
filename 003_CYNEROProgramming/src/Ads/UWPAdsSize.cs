namespace CYNERO.Programming.Ads
{
    /// <summary>
    /// Width and height of a Windows ad; the empty one stands for auto size.
    /// </summary>
    public class UWPAdsSize
    {
        public ushort Width { get; }
        public ushort Height { get; }

        public UWPAdsSize()
        {
        }

        public UWPAdsSize(ushort width, ushort height)
        {
            Width = width;
            Height = height;
        }
    }
}
