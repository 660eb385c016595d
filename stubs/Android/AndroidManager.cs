// Stand-in for the Android ad and billing services (not rebuilt): ads always finish, billing answers unpaid.
using System;

public class AndroidManager
{
    private static bool _paidForTests;

    public static void Create()
    {
    }

    // Only a test may turn paid answers on.
    public static void SetPaidForTests(bool paid)
    {
        _paidForTests = paid;
    }

    public static void ShowVideoAds(Action<bool> onFinish)
    {
        Console.WriteLine("[ad] rewarded video shown, watched to the end");
        if (onFinish != null)
            onFinish(true);
    }

    public static void ShowIntersAds()
    {
        Console.WriteLine("[ad] interstitial shown");
    }

    public static void ShowMoreGamesAds()
    {
        Console.WriteLine("[ad] more games shown");
    }

    public static void Payment(string productId, Action<string> onResult)
    {
        if (_paidForTests)
        {
            Console.WriteLine("[billing] " + productId + ": paid");
            if (onResult != null)
                onResult(productId);
        }
        else
        {
            Console.WriteLine("[billing] " + productId + ": unpaid");
            if (onResult != null)
                onResult(string.Empty);
        }
    }
}
