// Stand-in for Android.App.Result of Mono.Android: the answer an activity started for a result
// gives back.
namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }
}
