// Stand-in for the rating prompt kit (AppAdvisory VSRATE): it records each time it showed.
namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static int shownCount;

        public static void ShowRateUs(bool showNow) { shownCount++; }
    }
}
