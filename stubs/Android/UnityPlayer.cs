// Stand-in for Unity's Android player class com.unity3d.player.UnityPlayer: the running activity.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}
