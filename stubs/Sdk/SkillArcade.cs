// Plain stand-in for the SkillArcade sign-in and badge SDK: signed out until the host signs a
// player in with a skid; badges and data events are recorded, not sent. After signing in or
// out the host calls DataController.HandleLoginEvent or HandleLogoutEvent, as the SDK would.
using System.Collections.Generic;
using UnityEngine;

namespace Calnoro.Net
{
    public static class WebComms
    {
        internal static string skid;

        public static bool LoggedIn() => skid != null;

        /// <summary>Host side: sign a player in, or out with null.</summary>
        public static void SignIn(string playerSkid) => skid = playerSkid;

        internal static void Reset() => skid = null;
    }
}

namespace Calnoro.SkillArcade
{
    public static class CurrentSkiller
    {
        public static string GetSkid() => Net.WebComms.skid;
    }

    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; }
        public T2 Second { get; }
    }

    public static class EventManagerBase
    {
        /// <summary>Host side: the badges given, in order ("Bronze", "Silver", "Gold").</summary>
        public static readonly List<string> badges = new List<string>();
        public static readonly List<(string name, List<Pair<string, string>> data)> dataEvents = new List<(string, List<Pair<string, string>>)>();
        public static int badgeEvents { get; private set; }

        public static void GiveBronzeBadge() => badges.Add("Bronze");
        public static void GiveSilverBadge() => badges.Add("Silver");
        public static void GiveGoldBadge() => badges.Add("Gold");
        public static void SendBadgeEvent() => badgeEvents++;
        public static void SendDataEvent(string eventName, List<Pair<string, string>> data) => dataEvents.Add((eventName, data));

        internal static void Reset()
        {
            badges.Clear();
            dataEvents.Clear();
            badgeEvents = 0;
        }
    }

    public class SkillArcadeUIManager : MonoBehaviour
    {
        public static SkillArcadeUIManager instance;

        public bool mainButtonHidden { get; private set; }
        public bool offlineBronzeBadgeShown { get; private set; }

        void Awake() => instance = this;

        public void HideMainButton() => mainButtonHidden = true;

        public void ShowOfflineBronzeBadge() => offlineBronzeBadgeShown = true;
    }
}
