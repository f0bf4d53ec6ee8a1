// Stand-in for the native review-prompt plug-in: it asks until it has asked once, remembering that in
// PlayerPrefs under its own key, and reports each prompt on the event output.
using UnityEngine;

public static class ReviewRequestBinding
{
    public const string AskedKey = "ReviewRequestBinding.Asked";

    public static bool shouldAsk()
    {
        return PlayerPrefs.GetInt(AskedKey, 0) == 0;
    }

    public static void askReview()
    {
        PlayerPrefs.SetInt(AskedKey, 1);
        Engine.Report("ReviewRequestBinding.askReview");
    }
}
