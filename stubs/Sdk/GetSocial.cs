// Plain stand-in for the GetSocial SDK: whether it is initialized is the host's to set; the
// invites view records its title when shown and answers that it was shown.
namespace GetSocialSdk.Core
{
    public static class GetSocial
    {
        public static bool IsInitialized { get; set; }

        internal static void Reset()
        {
            IsInitialized = false;
            Ui.GetSocialUi.shownTitles.Clear();
        }
    }
}

namespace GetSocialSdk.Ui
{
    using System.Collections.Generic;

    public static class GetSocialUi
    {
        /// <summary>Host side: the window title of each invites view shown.</summary>
        public static readonly List<string> shownTitles = new List<string>();

        public static InvitesViewBuilder CreateInvitesView() => new InvitesViewBuilder();
    }

    public class InvitesViewBuilder
    {
        string title;

        public InvitesViewBuilder SetWindowTitle(string windowTitle)
        {
            title = windowTitle;
            return this;
        }

        public bool Show()
        {
            GetSocialUi.shownTitles.Add(title);
            return true;
        }
    }
}
